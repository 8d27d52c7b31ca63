/*
 * Holds a fixed, index-addressed table of named colours with lock flags, shared by every caller
 * through one static list. The table is filled once by the static constructor before any code
 * first touches Datas, so each entry's position in the list is its id. Unlock changes go through
 * changeItemInfo, which swaps in a rebuilt entry rather than editing one in place.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 涂色数据结构.
/// isUnLock表示是否已经解锁
/// </summary>
public struct ColorData
{
    /// <summary>
    /// Takes colour channels on a 0–255 scale and scales them to Unity's 0–1 range; Vector3
    /// components are floats, so (255, 0, 0) becomes Color(1, 0, 0) with no integer truncation, and
    /// the three-argument Color constructor sets alpha to 1.
    /// </summary>
    public ColorData(string name, Vector3 color, bool Unlock)
    {
        this.name = name;
        this.color = new Color(color.x / 255, color.y / 255, color.z / 255);
        this.isUnLock = Unlock;
    }
    /// <summary>
    /// Stores the colour unchanged, so a value already on the 0–1 scale is not divided by 255 a
    /// second time.
    /// </summary>
    public ColorData(string name, Color color, bool Unlock)
    {
        this.name = name;
        this.color = color;
        this.isUnLock = Unlock;
    }
    public string name;
    public Color color;
    public bool isUnLock;
    /// <summary>
    /// Changes only the copy it is called on; an entry read out of ColorDatas.Datas is a copy, so
    /// calling this on it leaves the list unchanged.
    /// </summary>
    public void setUnLock(bool value)
    {
        isUnLock = value;
    }
}
/// <summary>
/// 颜色数据表.
/// isUnLock = true : 解锁
/// </summary>
public class ColorDatas
{
    public static List<ColorData> Datas;

    /// <summary>
    /// 改变解锁状态.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="value"></param>
    public static void changeItemInfo(int id, bool value)
    {
        // Any id outside 0..Count-1 is ignored silently rather than throwing.
        if (id < 0 || id >= Datas.Count)
            return;

        // The whole entry is replaced because the List indexer returns a copy of the struct, and
        // setting the flag on that copy would be lost. Passing the stored Color selects the Color
        // overload, which keeps the channels as they are.
        Datas[id] = new ColorData(Datas[id].name, Datas[id].color, value);
    }

    /// <summary>
    /// Ids follow insertion order, from 0 to 23 across these 24 entries, and each entry's third
    /// argument sets whether it starts unlocked.
    /// </summary>
    static ColorDatas()
    {
        Datas = new List<ColorData>();
        Datas.Add(new ColorData("red", new Vector3(255, 97, 83), true));
        Datas.Add(new ColorData("dark red", new Vector3(255, 0, 0), false));
        Datas.Add(new ColorData("bronzing", new Vector3(157, 0, 37), true));
        Datas.Add(new ColorData("brown", new Vector3(255, 241, 0), false));
        Datas.Add(new ColorData("plum", new Vector3(255, 206, 0), false));
        Datas.Add(new ColorData("pink", new Vector3(240, 155, 29), true));
        Datas.Add(new ColorData("skin", new Vector3(155, 255, 0), false));
        Datas.Add(new ColorData("orange", new Vector3(13, 179, 0), false));
        Datas.Add(new ColorData("ivory white", new Vector3(2, 106, 95), true));
        Datas.Add(new ColorData("light yellow", new Vector3(185, 255, 234), false));
        Datas.Add(new ColorData("lemon", new Vector3(4, 169, 200), false));
        Datas.Add(new ColorData("yellow", new Vector3(11, 134, 219), true));
        Datas.Add(new ColorData("saffron", new Vector3(0, 55, 243), false));
        Datas.Add(new ColorData("earthy yellow", new Vector3(0, 55, 147), true));
        Datas.Add(new ColorData("golden", new Vector3(255, 0, 180), false));
        Datas.Add(new ColorData("light blue", new Vector3(154, 0, 93), true));
        Datas.Add(new ColorData("sky blue", new Vector3(121, 37, 135), false));
        Datas.Add(new ColorData("brilliant blue", new Vector3(255, 231, 164), false));
        Datas.Add(new ColorData("blue", new Vector3(196, 153, 25), true));
        Datas.Add(new ColorData("dark blue", new Vector3(161, 79, 23), false));
        Datas.Add(new ColorData("pale purple", new Vector3(87, 27, 1), true));
        Datas.Add(new ColorData("purple", new Vector3(255, 255, 255), true));
        Datas.Add(new ColorData("purplish red", new Vector3(183, 182, 178), true));
        Datas.Add(new ColorData("ondine", new Vector3(0, 0, 0), true));
    }
}
