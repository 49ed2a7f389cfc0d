/*
 * Fills one leaderboard row from a rank entry and its zero-based position. Positions 0 to 2 get a
 * numbered medal sprite, an ordinal suffix and a coloured base; all later positions show plain
 * numbers on sprite 4 over a dark base. Names with Type 0, which RankRootLogic treats as the
 * player's own entry, are white, and others are light blue.
 */
using UnityEngine;

public class RankItem : MonoBehaviour
{
    public UISprite RankPic;
    public UILabel RankLabel;

    public UILabel ChampionLabel1;
    public UILabel ChampionLabel2;
    public UILabel NameLabel;
    public UILabel ScoresLabel;

    public UISprite RankBottomPic;
    /// <summary>
    /// The rank is zero-based. For example, rank 0 shows 1 with st, and rank 3 shows the plain
    /// label 4.
    /// </summary>
    public void Reset(RankData data, int rank) {
        if (rank < 3) {
            RankLabel.enabled = false;
            RankPic.spriteName = string.Format("{0}", rank + 1);
            ChampionLabel1.enabled = true;
            ChampionLabel1.text = string.Format("{0}", rank + 1);
            ChampionLabel2.enabled = true;
            if (rank == 0) {
                ChampionLabel2.text = "st";
                RankBottomPic.color = new Color(1f,176/255f,22/255f,1f);
            }
            else if (rank == 1) {
                ChampionLabel2.text = "nd";
                RankBottomPic.color = new Color(126 / 255f, 157 / 255f, 181 / 255f, 1f);
                
            }
            else {
                ChampionLabel2.text = "rd";
                RankBottomPic.color = new Color(125 / 255f, 107 / 255f, 65 / 255f, 1f);
            }
            
        }
        else {
            RankBottomPic.color = new Color(32 / 255f, 12 / 255f, 104 / 255f);
            RankPic.spriteName = "4";
            RankLabel.enabled = true;
            RankLabel.text = string.Format("{0}", rank + 1);
            ChampionLabel1.enabled = false;
            ChampionLabel2.enabled = false;
        }

        NameLabel.text = data.Name;
        if (data.Type == 0) {
            NameLabel.color = Color.white;
        }
        else {
            NameLabel.color = new Color(105/ 256f, 195/ 256f, 253 / 256f, 1f);
        }
        // The row shows CurVal, while the player panel in RankRootLogic shows TargetVal as the
        // best score.
        ScoresLabel.text = data.CurVal.ToString();
    }
}
