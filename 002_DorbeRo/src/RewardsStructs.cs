using DorbeRo.Enums;
using System;
using I2.Loc;
using UnityEngine;

/// <summary> Награда </summary>
[Serializable]
public class RewardItem
{
    /// <summary> Список ID наград </summary>
    public GeneralItemId id;
    
    /// <summary> Количество награда</summary>
    public int quantity;
}

/// <summary> Превью  </summary>
[Serializable]
public class ShopPreview
{
    /// <summary> Список ID наград </summary>
    public GeneralItemId id;
    
    /// <summary> Спрайт чисто для отображения в магазине </summary>
    public Sprite previewImage; 
}

/// <summary> Покупаемые предметы в магазине </summary>
[Serializable]
public class ShopItem
{
    /// <summary> Id товара </summary>
    public int id;
    
    /// <summary> Категории товара </summary>
    public ShopCategory category;    
    
    /// <summary> Отображаемое название товара </summary>
    public string visibleName;    
    
    /// <summary> Цена за товар </summary>
    public int cost;    
    
    /// <summary> Количество выдаваемого товара </summary>
    public int quantity;   
    
    /// <summary> Описание товара </summary>
    public string description;
    
    /// <summary> Проверка на локализацию </summary>
    public bool isLocalized;
}
