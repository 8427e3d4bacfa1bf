using UnityEngine;

/// <summary>
/// Top-scores rule view showing a cup name and a settable tickets count.
/// </summary>
public interface ITopScoresRuleView
{
    TopScores.CupNames CupName { get; }
    int TicketsCount { get; set; }

    void Bind();
}
