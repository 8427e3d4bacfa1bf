using System.Collections.Generic;

public class DDACommandsGenerator
{
    public static List<DDACommand> GenerateCommands(DDAPropertiesJSON properties)
    {
        // The list order matches the pipeline: each command reads values written by those before
        // it, such as sums before the skill coefficient and the new fail rate before new moves.
        return new List<DDACommand>()
        {
            //Подсчет ПЗ
            new DDACalculatePlannedAttemptsCommand(properties),
            //Запись РЗ
            new DDAWriteRealAttemptsCommand(properties),
            //Подсчет сумм ПЗ и РЗ
            new DDACalculateSumPlannedAndRealAttemptsCommand(properties),
            //Вычисление SkillCoefficient
            new DDACalculateSkillCoefficientCommand(properties),
            //Вычисление нового значения user_skill (u)
            new DDACalculateNewUserSkillCommand(properties),
            //Вычисление нового значения FailRate
            new DDACalculateNewFailRateCommand(properties),
            //Вычисление нового значения Коэффициента
            new DDACalculateKCoefficientCommand(properties),
            //Вычисление нового количества ходов
            new DDACalculateNewMovesCommand(properties),
            //Возврат количества ходов по умолчанию
            new DDASetDefaultMovesCommand(properties),
            //Проверка ограничения по попыткам для переключения цветовой конфигурации
            new DDACheckAttemptsAndSetColorConfigCommand(properties)
        };
    }
}
