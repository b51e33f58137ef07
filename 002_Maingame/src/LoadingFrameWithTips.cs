/*
 * Shows a random tip from a CSV asset each time the frame is enabled, taking the title from entry
 * 0 and the description from entry 1 at a random second index.
 */
using UnityEngine;

public class LoadingFrameWithTips : MonoBehaviour
{
    private string[,] csvGrid;

    [SerializeField]
    protected TextAsset csvText;
    [SerializeField]
    protected UILabel tipsTitle;
    [SerializeField]
    protected UILabel tipsDescription;

    private void Awake()
    {
        csvGrid = CsvParser.SplitCsvGrid(csvText.text);
    }

    void OnEnable()
    {
        int upper = csvGrid.GetUpperBound(1);
        // The modulo keeps r between 0 and upper minus one.
        int r = (int) (Random.value * (upper + 1)) % upper;
        this.tipsTitle.text = csvGrid[0, r];
        this.tipsDescription.text = csvGrid[1, r];
    }
}
