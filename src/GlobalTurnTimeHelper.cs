/*
 * Shows the week object and time-of-day object that match a turn number, with three turns per
 * week.
 */
using UnityEngine;

public class GlobalTurnTimeHelper : MonoBehaviour
{
    public GameObject[] Weeks;
    public GameObject[] TimeOfDay;

    public void SetTurn(int aTurn) {
        // A turn past the last one is clamped to the final turn.
        if (aTurn >= GameManager.Instance.TurnsCount) {
            SetTurn(GameManager.Instance.TurnsCount - 1);
            return;
        }

        // Example: turn 7 gives week 3 (7/3+1) and time of day 1 (7%3).
        SetWeek((aTurn / 3) + 1);

        SetTimeOfDay(aTurn % 3);

    }

    void SetWeek(int aWeek) {
        for (int i = 0; i < Weeks.Length; i++) {
            // Only the week at index aWeek-1 stays active. A week outside the array turns all of
            // them off.
            if (i == aWeek - 1) {
                Weeks[i].SetActive(true);
            }
            else {
                Weeks[i].SetActive(false);
            }
        }
    }

    public void SetTimeOfDay(int aTimeOfDay) {
        for (int i = 0; i < TimeOfDay.Length; i++) {
            if (i == aTimeOfDay) {
                TimeOfDay[i].SetActive(true);
            }
            else {
                TimeOfDay[i].SetActive(false);
            }
        }
    }
}
