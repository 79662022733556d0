/*
 * Keeps a header display of gold, diamonds, year and month in step with the player data in
 * GameManager. changeLabel copies the current values into the end* fields and writes the Text
 * labels. Start calls it once, and Update calls it again whenever a live value differs from those
 * cached copies. When cantouchMenu is off, Start also freezes and disables the gold and diamond
 * buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using System.Xml.Serialization;

public class goldLayerManager : MonoBehaviour
{

    public GameObject gGold;
    public GameObject gDiamond;
    public GameObject gYear;
    public GameObject gMonth;
    /// <summary>
    /// Set in the Inspector; false freezes the two currency buttons in Start.
    /// </summary>
    public bool cantouchMenu;
    public GameObject GoldButton;
    public GameObject DiamondButton;

    /// <summary>
    /// Copies of the values last shown; Update compares the live player data against them to decide
    /// whether to redraw.
    /// </summary>
    int endGold;
    int endDiamond;
    int endYear;
    string endMonth;
    int endMonthINT;




    void changeLabel()
    {

        endGold = GameManager.Instance._player.playerForever._gold;
        endDiamond = GameManager.Instance._player.playerForever._diamond;
        endYear = GameManager.Instance._player.playerNormal._year;
        // The caps bound the label width, and the capped value is what gets cached.
        if (endGold > 999999999)
        {
            endGold = 999999999;
        }
        if (endDiamond > 999999)
        {
            endDiamond = 999999;
        }

        decimal goldD = endGold;
        // "#,##" adds group separators, e.g. 1234567 becomes "1,234,567", but prints an empty
        // string for 0, which is why zero is replaced with "0" below.
        string gold = goldD.ToString("#,##");
        gGold.GetComponent<Text>().text = gold;

        decimal diamondD = endDiamond;
        string diamond = diamondD.ToString("#,##");
        gDiamond.GetComponent<Text>().text = diamond;

        gYear.GetComponent<Text>().text = "第" + endYear.ToString() + "年";
        endMonthINT = GameManager.Instance._player.playerNormal._month;

        if (endGold == 0)
        {
            gGold.GetComponent<Text>().text = "0";
        }

        if (endDiamond == 0)
        {
            gDiamond.GetComponent<Text>().text = "0";
        }



        // Month is expected in the range 1 to 12; any other value leaves endMonth as it was after
        // the previous call.
        switch (GameManager.Instance._player.playerNormal._month)
        {

            case 1:
                endMonth = "一月.";
                break;
            case 2:
                endMonth = "二月.";
                break;
            case 3:
                endMonth = "三月.";
                break;
            case 4:
                endMonth = "四月.";
                break;
            case 5:
                endMonth = "五月.";
                break;
            case 6:
                endMonth = "六月.";
                break;
            case 7:
                endMonth = "七月.";
                break;
            case 8:
                endMonth = "八月.";
                break;
            case 9:
                endMonth = "九月.";
                break;
            case 10:
                endMonth = "十月.";
                break;
            case 11:
                endMonth = "十一月.";
                break;
            case 12:
                endMonth = "十二月.";
                break;

        }

        gMonth.GetComponent<Text>().text = endMonth.ToString();





    }


    // Use this for initialization
    void Start()
    {
        if (!cantouchMenu)
        {
            // Speed 0 halts the button animation and disabling the Button stops clicks, while both
            // stay visible.
            GoldButton.GetComponent<Animator>().speed = 0;
            GoldButton.GetComponent<Button>().enabled = false;
            DiamondButton.GetComponent<Animator>().speed = 0;
            DiamondButton.GetComponent<Button>().enabled = false;
        }




        changeLabel();

    }

    // Update is called once per frame
    void Update()
    {




        // Checked every frame; only a change triggers the GetComponent lookups and string
        // formatting in changeLabel.
        if (GameManager.Instance._player.playerForever._gold != endGold || GameManager.Instance._player.playerForever._diamond != endDiamond || GameManager.Instance._player.playerNormal._month != endMonthINT || GameManager.Instance._player.playerNormal._year != endYear)
        {
            changeLabel();
        }


    }




    public void functionGoStore(string type)
    {
    }




}
