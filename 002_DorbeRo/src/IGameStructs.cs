using System;
using Newtonsoft.Json;

/// <summary> Матрица </summary>
[Serializable]
public struct Matrix
{
    /// <summary> x Координата </summary>
    public int x;
    /// <summary> y Координата </summary>
    public int y;

    /// <summary> Вывести значения </summary>
    /// <returns> Возвращает x, y координаты</returns>
    public override string ToString()
    {
        // e.g. new Matrix(2, 5) prints [x:2; y:5].
        return "[x:" + x + "; y:" + y + "]";
    }
    
    /// <summary> Конструктор установки  значений </summary>
    /// <param name="x">Координата х</param>
    /// <param name="y">Координата y</param>
    public Matrix(int x, int y)
    {
        // Also used for sizes, since DropMultiCell passes cell counts here.
        this.x = x;
        this.y = y;
    }

    //Ниже необходимо для такой конструкции ключа, иначе не будет работать
    public static bool operator ==(Matrix v1, Matrix v2) //оператор равенства объектов
    {
        // Two values are equal only when both coordinates match.
        return v1.x == v2.x && v1.y == v2.y;
    }

    public static bool operator !=(Matrix v1, Matrix v2) //оператор неравенства
    {
        // Defined through == so the two operators can never disagree.
        return !(v1 == v2);
    }
}

/// <summary> Основная Модель </summary>
public class ModelJsonField
{
    /// <summary> Опция</summary>
    public class OptionColor
    {
        /// <summary> Цвет опции</summary>
        [JsonProperty("c")]
        public EnumsGame.TypeColors color;

        /// <summary> Процент выпадения цвета</summary>
        [JsonProperty("p")]
        public int percent;
    }

    /// <summary>  Конфигурация цветных ячеек  </summary>
    public class ColorConfig
    {
        /// <summary>  Опция для работы с цветом ячеек  </summary>
        [JsonProperty("oc")]
        public System.Collections.Generic.List<OptionColor> optionColor;

        /// <summary>  Номер конфигурации </summary>
        [JsonProperty("num")]
        public int numConfig;

        /// <summary> Включен ли цвет, для его дальнейшего выпадения (true/false)</summary>
        [JsonProperty("en")]
        public bool isEnable;
    }

    /// <summary> На какую меняется цветную ячейку </summary>
    public class ColorCondition
    {
        /// <summary> Условия переставания цвета </summary>
        [JsonProperty("tc")]
        public EnumsGame.ColorConditions typeCondition;    
        
        /// <summary> Опция для работы с цветом ячеек </summary>
        [JsonProperty("oc")]
        public System.Collections.Generic.List<OptionColor> optionColor;

        /// <summary>  Веса  </summary>
        [JsonProperty("vw")]
        public int[] valueWeight;

        /// <summary> Цвета, формирующие конфигурацию</summary>
        [JsonProperty("con")]
        public System.Collections.Generic.List<ColorConfig> colorConfig;
    }
}
