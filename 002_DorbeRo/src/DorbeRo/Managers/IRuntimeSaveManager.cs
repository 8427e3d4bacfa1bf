namespace DorbeRo.Managers
{
    /// <summary>
    /// Turns runtime saves on or off and forces a save.
    /// </summary>
    public interface IRuntimeSaveManager : IInitializeManager
    {
        bool IsSaveEnable { get; set; }
        /// <param name="withServerProgress">Сохранить в прогресс на сервере</param>
        void ForceSaveProgress(bool withServerProgress = true);
    }
}
