/*
 * Inspector data only: a milestone availability flag and its label.
 */
using TMPro;
using UnityEngine;

public class MilestoneValueCalculate : MonoBehaviour
{
    public bool mileStoneAvailable;

    public TextMeshProUGUI mileStoneTXT;
}
