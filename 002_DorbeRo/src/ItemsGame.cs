using Newtonsoft.Json;

/// <summary> Опция (Обычная опция)</summary>
public class OptionColorOld
{
    /// <summary> Цвет опции</summary>
    [JsonProperty("c")]
    public string color;
    /// <summary> Процент выпадения цвета</summary>
    public int percent;
}

/// <summary> Цвет способности с весом</summary>
public class PercentColor
{
    /// <summary> Цвет способности</summary>
    [JsonProperty("c")]
    public EnumsGame.TypeColors color;
    /// <summary> Процент выпадения цвета</summary>
    [JsonProperty("p")]
    public int percent;
}

/// <summary> Конфигурация ( Обычная ) цветных ячеек </summary>
public class ColorConfigOld
{
    /// <summary> Цвет опции </summary>
    public System.Collections.Generic.List<OptionColorOld> optionColor;
    /// <summary>  Номер конфигурации </summary>
    public int numConfig;
}
