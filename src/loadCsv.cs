/*
 * Loads comma-separated tables from Resources as TextAssets and returns raw lines, or rows keyed
 * by the header line. Lines are split only on carriage returns, so with CRLF endings every later
 * line begins with a newline. int.Parse skips that newline as leading white space, but string
 * values in the first column keep it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class loadCsv {

    public string[] readCSV(int eventID)
    {
        // Reads csv/{eventID} and returns every line, header included; a missing asset leaves
        // csvData null, so reading its text throws.
        Debug.Log("EVENT IS :" + eventID);
        string[] lineArray;
        string csv_file_path = string.Format("csv/{0}", eventID);
        TextAsset csvData = Resources.Load(csv_file_path, typeof(TextAsset)) as TextAsset;
        lineArray = csvData.text.Split("\r"[0]);
        return lineArray;
    }

    /*
        获取表 
        返回 字典，以第一列为键，其余列为值
    */
    public Dictionary<string, Dictionary<string, string>> readCSVForDict(string csvname)
    {
        string[] lineArray;

        string csv_file_path = string.Format("data/{0}", csvname);
        TextAsset csvData = Resources.Load(csv_file_path, typeof(TextAsset)) as TextAsset;
        lineArray = csvData.text.Split("\r"[0]);
                
        Dictionary<string, Dictionary<string, string>> dict = new Dictionary<string, Dictionary<string, string>>();
        // Column 0 of each row becomes the outer key and is left out of the inner dictionary. The
        // key goes through int.Parse, so a first field of 007 is stored under 7, and a repeated
        // key keeps the last row.
        string[] names =  lineArray[0].Split(","[0]);
        for (int i = 1; i < lineArray.Length; i++)
        {
            //末尾换行留下的空行不是数据
            if (lineArray[i].Trim().Length == 0) continue;
            string[] lineData = lineArray[i].Split(","[0]);
            Dictionary<string, string> single = new Dictionary<string, string>();
            for (int j = 1; j < lineData.Length; j++)
            {
                single[names[j].ToString()] = lineData[j].ToString();
            }
            var key = int.Parse(lineData[0].ToString());
            dict[key.ToString()] = single;
        }

        return dict;
    }
    //字典的list
    public List<Dictionary<string, string>> readCSVForArray(string csvname)
    {
        string[] lineArray;
        string csv_file_path = string.Format("data/{0}", csvname);
        TextAsset csvData = Resources.Load(csv_file_path, typeof(TextAsset)) as TextAsset;
        lineArray = csvData.text.Split("\r"[0]);
        //初始化字典的array_dict
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
        // Fields are split on every comma with no quoting. A row may not have more fields than the
        // header, and a shorter row just lacks the later keys.
        string[] names = lineArray[0].Split(","[0]);
        //遍历所有数据行
        for (int i = 1; i < lineArray.Length; i++)
        {
            //末尾换行留下的空行不是数据
            if (lineArray[i].Trim().Length == 0) continue;
            string[] lineData = lineArray[i].Split(","[0]);
            Dictionary<string, string> single = new Dictionary<string, string>();
            // Unlike readCSVForDict, column 0 stays in each row dictionary, and rows keep file
            // order.
            for (int j = 0; j < lineData.Length; j++)
            {
                single[names[j].ToString()] = lineData[j].ToString();
            }
            rows.Add(single);
        }
        return rows;
    }
}
