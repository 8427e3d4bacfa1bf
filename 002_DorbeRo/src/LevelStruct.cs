using DorbeRo.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

/// <summary> Имя уровня </summary>
public struct LevelName
{
    /// <summary> Эпизод </summary>
    [JsonProperty("e")]
    public int episode;

    /// <summary> Уровень </summary>
    [JsonProperty("l")]
    public int level;

    /// <summary> Установить значения конструктора </summary>
    /// <param name="numEpisode">Эпизод</param>
    /// <param name="numLevel">Уровень</param>
    public LevelName(int numEpisode, int numLevel)
    {
        // Plain value type: a copy made by assignment is independent of the original.
        episode = numEpisode;
        level = numLevel;
    }
}

/// <summary> Имя основного элемента </summary>
public class BaseName
{
    /// <summary> Тип </summary>
    [JsonProperty("t")]
    public string type;

    /// <summary> Под тип </summary>
    [JsonProperty("s")]
    public string sub;
}

/// <summary> Класс для хранения имени и цвета ячейки (поля) </summary>
[Serializable]
public class TypeName : BaseName
{   
    /// <summary> Цвет ячейки (поля) </summary>
    [JsonProperty("c")]
    public string color;
}

/// <summary> Цель: имя и количество </summary>
public class GoalLevel : TypeName
{
    /// <summary> Количество цели </summary>
    public int count;

    /// <summary> (Константы) Инициализация </summary>
    public GoalLevel() { }

    /// <summary> Конструктор для выполнения глубокого копирования объекта Цель </summary>
    /// <param name="goal">Цель, который необходимо скопировать</param>
    public GoalLevel(GoalLevel goal)
    {
        // Copies each field, so changing count on the copy leaves the source goal untouched.
        // IsComplete is true only at exactly zero, so a count pushed below zero reads as not
        // complete.
        count = goal.count;
        type = goal.type;
        sub = goal.sub;
        color = goal.color;
    }

    /// <summary> Цель выполнена </summary>
    public bool IsComplete { get { return count == 0; } }
}

/// <summary> Опция: динамическое поле </summary>
public class DynamicOptions
{
    /// <summary> Колонка динамического поля </summary>
    public int column;
    /// <summary> Список элементов </summary>
    public List<BaseName> elements;
}

/// <summary> Усил. ячейка в игре Content </summary>
public class PowerUp
{
    /// <summary> Тип усил. ячейки </summary>
    [JsonProperty("t")]
    public string type;
    /// <summary> Процент выпадения  </summary>
    public int percent;
}

/// <summary> Группа, для сбора статистики по мульти ячейке </summary>
public class DropMultiCell
{
    /// <summary> Группа для сбора статистики </summary>
    public int index;
    /// <summary> Шаблон формы мульти ячейки </summary>
    public Matrix matrix;

    /// <summary> Установить значения </summary>
    /// <param name="ind">Группа сбора статистики</param>
    /// <param name="x">Количество ячеек по x</param>
    /// <param name="y">Количество ячеек по y</param>
    public DropMultiCell(int ind, int x, int y)
    {
        // ind is the statistics group; x and y are the shape's size in cells, e.g. (1, 2, 3) gives
        // a 2 by 3 shape in group 1.
        index = ind;
        // The size is stored in a Matrix, so matrix.x and matrix.y are cell counts here, not a
        // position.
        matrix = new Matrix(x, y);
    }
}

/// <summary> Конфигурация уровня </summary>
public class LevelConfig
{
    /// <summary>
    /// The short JSON keys in this class (ln, laC, cCond, edMC, fcd) must match the config files;
    /// fields without an attribute are read by their own names.
    /// </summary>
    [JsonProperty("ln")]
    /// <summary> Имя уровня (эпизод и уровень)</summary>
    public LevelName levelName;

    /// <summary> Игровое поле </summary>
    public List<List<TypeName>> itemsField;

    /// <summary> Цели уровня </summary>
    public List<GoalLevel> goalsLevel;

    /// <summary> Очки для подсчёта кол-ва звезд </summary>
    public List<int> starsScore;

    /// <summary> Количество ходов (по умол.) </summary>
    public int steps;

    /// <summary> Нижнее ограничение количества ходов (Количество ходов) </summary>
    public int lowerSteps;
    
    /// <summary> Верхняя граница количества ходов (Количество ходов) </summary>
    public int upperSteps;

    /// <summary> Количество ячеек способностей </summary>
    public int ability;

    /// <summary> Цвет способности с весом</summary>
    [JsonProperty("laC")]
    public List<PercentColor> levelAbilityColors;

    /// <summary> Каскадная способность (true/false) </summary>
    public bool cascade;

    /// <summary> Процент не прохождения уровня(по умол.) </summary>
    public float failRate;

    /// <summary> Нижнее  значение процента не прохождения уровня( Mechanic.FAIL_RATE) </summary>
    public float lowerFailRate;

    /// <summary> Верхнее  значение процента не прохождения уровня( Mechanic.FAIL_RATE) </summary>
    public float upperFailRate;

    /// <summary> Опция для работы с цветом ячеек </summary>
    public List<OptionColorOld> colorOption;

    /// <summary> Для записи команд опций (из файла конфигурации) </summary>
    public List<ColorConfigOld> colorConfig;

    /// <summary> Группа цветов (столбец, строка )</summary>
    public Dictionary<int, GroupColor> groupColor;

    [JsonProperty("cCond")]
    /// <summary> Условия для цветов </summary>
    public List<ModelJsonField.ColorCondition> colorConditions;

    /// <summary> Альтернативная опция для работы с цветом ячеек </summary>
    public List<List<OptionColorOld>> alternativeColorOptions;

    /// <summary> Для записи команд альтернативных опций для цв. ячеек(из файла конфигурации) </summary>
    public List<List<ColorConfigOld>> alternativeColorConfigs;

    /// <summary> Альтернативные условия для цветов </summary>
    public List<List<ModelJsonField.ColorCondition>> alternativeColorConditions;
    
    /// <summary> Обелиск цели </summary>
    public List<Matrix> endGoals;

    [JsonProperty("edMC")]
    /// <summary> Для для сбора статистики  </summary>
    public List<DropMultiCell> endDropMultiCell;

    /// <summary> Динамическое поле </summary>
    public List<DynamicOptions> dynamicOption;

    /// <summary> Шанс появления усил. ячеек </summary>
    public List<PowerUp> powerUp;

    /// <summary> Настройки препятствий </summary>
    public List<SettingsElements> obstacleSettings;

    /// <summary> Данные об обучении для этого уровня </summary>
    public List<TutorialJson.Tutorial> tutorial;

    /// <summary>
    /// Version and date of the level file, kept with the config it describes.
    /// </summary>
    [JsonProperty("fcd")]
    /// <summary> Последняя дата изменения файла </summary>
    public FileChangeData FileChangeData;
}

/// <summary> Информация об изменения файла или его версии </summary>
[Serializable]
public class FileChangeData
{   
    /// <summary> Версия файла </summary>
    public int Version;

    /// <summary> Дата последнего изменения файла </summary>
    public DateTime Date;

    /// <summary> Конструктор для задания полей</summary>
    /// <param name="version">Версия файла</param>
    /// <param name="date">Дата создания файла</param>
    public FileChangeData(int version, DateTime date)
    {
        Version = version;
        Date = date;
    }

    /// <summary> Вывод прочитанных данных</summary>
    /// <returns>Информация о файле</returns>
    public override string ToString()
    {
        // Date prints through DateTime.ToString, so its format follows the current culture.
        return "Version: " + Version + " Date: " + Date;
    }
}

/// <summary> Структура, для описания группы цветов </summary>
public class GroupColor
{
    /// <summary> Тип цвета группы </summary>
    public List<EnumsGame.TypeColors> type;
    /// <summary> Координаты поля </summary>
    public List<Matrix> cm;
}

/// <summary> Экстра жизни - В - Запасы </summary>
public class Failed
{
    /// <summary> Номер уровня для подсчета </summary>
    public int numLevel;
    /// <summary> Количество кол-во эффектов, для запоминание в диалоге </summary>
    public int count;
    /// <summary> Показали подсказку </summary>
    public bool isQuickTipShow;
    /// <summary> Использовали бустер </summary>
    public bool isUsedBooster;
}

/// <summary> Бесконечный бустер </summary>
public class InfinityBooster
{   
    /// <summary> Бесконечный бустер </summary>
    public GeneralItemId booster;
    /// <summary> Время бесконечного бустера </summary>
    public DateTime unlimitedBoosterEnding;
}
