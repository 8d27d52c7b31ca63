/*
 * Describes one purchasable consumable item: its category, the amount it grants, how the prompt is
 * shown, and whether it can be got for free. The values are set only in the constructor, because
 * every setter is private.
 */
using UnityEngine;
/// <summary>
/// 添加提示
/// </summary>
public class ConsumeItemData
{
    public int Profit { get; private set; }
    public bool AllowGetfree { get; private set; }
    public GameConsumeCategory Category { get; private set; }
    public ConsumeShowType ShowType { get; private set; }
    /// <summary>
    /// 添加提示构造
    /// </summary>
    /// <param name="pCategory">道具类型</param>
    /// <param name="pProfit">购物数量</param>
    /// <param name="type">提示类型</param>
    /// <param name="pAllowGetfree">是否支持免费获得</param>
    public ConsumeItemData(GameConsumeCategory pCategory, int pProfit, ConsumeShowType type = ConsumeShowType.HasShowCount, bool pAllowGetfree = true)
    {
        Category = pCategory;
        Profit = pProfit;
        ShowType = type;
        AllowGetfree = pAllowGetfree;
    }
}
