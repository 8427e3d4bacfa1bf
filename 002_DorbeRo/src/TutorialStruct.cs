/// <summary> Данные о пройденом туториале на уровне </summary>
public class MetaTutorialProgressItem
{
    /// <summary> Эпичный номер уровня </summary>
    public int levelNumber;
    /// <summary> Завершен ли туториал ?</summary>
    public bool complete;
}

/// <summary> Данные о туториале для гаранта </summary>
public class Tutorial
{
    /// <summary> Эпизод на котором обучение </summary>
    public string episode;
    /// <summary> Уровень на котором обучение </summary>
    public int levelNumber;
    /// <summary> Завершен ли туториал ?</summary>
    public bool complete;
}
