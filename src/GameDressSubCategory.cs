using UnityEngine;
using TabTale;

/// <summary>
/// Every value is implicit, so order matters: Longdress is 1, Skin 14, Hat 15 and cheek 17.
/// Inserting a member anywhere shifts all later ones.
/// </summary>
public enum GameDressSubCategory
{
    Non = 0,

    // Dressup
    Longdress,
    Shortdress,
    Skirt,
    Hair,
    Crown,
    Necklace,
    Earrings,
    Gloves,
    Handchain,
    Stockings,
    Stick,
    Package,
    Scarf,

    // Skin
    Skin,

    // New
    Hat,
    Glasses,

    cheek,      //腮红
    eyeshadow,  //眼影
    eyeliner,   //眼线
    eyelash,    //睫毛膏
    eyebrow,    //眉毛
    lipstick,   //口红
    lip_gloss,  //唇彩
    eyecolor,   //瞳色
    painting,   //画笔
    ball_pen,   //钢笔
    cleanser,   //洁面
    corneum,    //角质
    pimple,     //粉瘤
    mask,       //面膜
    steam,      //蒸脸
    pouch,      //眼袋
    concealer,  //遮瑕
    perfume,	//香水

    //Renewed
    Tops,
    Pants,
    Wings,
    Accessories,
    Vmask,
    Fur,
    Towel,
    Choker,
    Dress,

    Glass,      //眼镜
    Headgear,   //头饰
    Ornaments,  //背后饰品
    Shoes,      //鞋子
    Suit,       //连身衣
    Body,       //身体
    Ear,        //耳朵
    Tail,       //尾巴
    /// <summary>
    /// Resolves to 52. Add new members after it so earlier numbers stay the same.
    /// </summary>
    Outfit     //装扮
}
