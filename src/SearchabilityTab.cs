/*
 * Fills two areas with matching numbered image copies so a tweaked and an untweaked side can be
 * compared. A stepped slider sets the count, which is shown at once but applied only when the
 * reset button or enabling reshuffles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SearchabilityTab : MonoBehaviour
{
    [SerializeField]
    private Slider amountSlider;
    [SerializeField]
    private Text amountText;
    [SerializeField]
    private Button resetButton;
    [SerializeField]
    private Transform tweakedArea;
    [SerializeField]
    private Transform nonTweakedArea;
    [SerializeField]
    private GameObject imagePrefab;

    private List<int> usedNumbers = new List<int>();

    private void Awake()
    {
        amountSlider.onValueChanged.AddListener(ChangeAmount);
        resetButton.onClick.AddListener(ShuffleImages);

        amountSlider.value = 1;
    }

    /// <summary>
    /// The slider value is cut to an int: steps 0 to 4 give 50 to 250, e.g. 2.7 gives 150; any
    /// other step gives 100.
    /// </summary>
    private int Amount
    {
        get
        {
            switch ((int)amountSlider.value)
            {
                case 0:
                    return 50;
                case 1:
                    return 100;
                case 2:
                    return 150;
                case 3:
                    return 200;
                case 4:
                    return 250;
                default:
                    return 100;
            }
        }
    }

    private void ChangeAmount(float value)
    {
        amountText.text = Amount.ToString();
    }

    private void OnEnable()
    {
        ShuffleImages();
    }

    private void ShuffleImages()
    {
        // Counts only the tweaked area's children, so both areas must keep equal counts, as each
        // shuffle adds children to both in pairs.
        for (int i = tweakedArea.childCount; i-- > 0;)
        {
            Destroy(tweakedArea.GetChild(i).gameObject);
            Destroy(nonTweakedArea.GetChild(i).gameObject);
        }

        usedNumbers.Clear();

        for (int i = 0; i < Amount; i++)
        {
            var tweakedText = Instantiate(imagePrefab, tweakedArea).GetComponentInChildren<Text>();
            var nonTweakedText = Instantiate(imagePrefab, nonTweakedArea).GetComponentInChildren<Text>();

            int number;

            do
            {
                // Redraws until the number is unused, so each shuffle lays out 1 to Amount in
                // random order, the same at each index on both sides.
                number = Random.Range(1, Amount + 1);
            } while (usedNumbers.Contains(number));

            usedNumbers.Add(number);

            tweakedText.text = nonTweakedText.text = number.ToString();
        }
    }
}
