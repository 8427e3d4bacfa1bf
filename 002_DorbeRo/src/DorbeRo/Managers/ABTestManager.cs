/*
 * Holds the active A/B test record and moves it in and out of the save system: GetSaveDTO wraps
 * the record in an ABTestSaveDTO, and ApplySaveDTO restores it from one. Subscribers to OnChange
 * are stored in a OneListener.
 */
using System;
using System.Text;
using DorbeRo.DTO;
using DorbeRo.UI;
using DorbeRo.UI.PopUp;

namespace DorbeRo.Managers
{
    public class ABTestManager : IABTestManager, ISavableManager
    {
        private readonly OneListener _changeListener = new OneListener();

        public event Action OnChange
        {
            add => _changeListener.Add(value);
            remove => _changeListener.Remove(value);
        }

        public ActiveABTestDTO ActiveABTest { get; set; }

        public void Reset()
        {
            ActiveABTest = null;
        }

        public object GetSaveDTO()
        {
            return new ABTestSaveDTO
                   {
                       ActiveABTest = ActiveABTest
                   };
        }

        public void ApplySaveDTO(object save)
        {
            // A null save or one of another type falls back to Reset, so the active test becomes
            // null instead of keeping the previous value.
            if(save is ABTestSaveDTO loadedSave)
            {
                ActiveABTest = loadedSave.ActiveABTest;
            }
            else
            {
                Reset();
            }
        }
    }

    [Serializable]
    public class ABTestSaveDTO : ManagerSaveDTOBase
    {
        public ActiveABTestDTO ActiveABTest { get; set; }

        /// <summary>
        /// Builds a multi-line debug dump; when no test is set it prints a placeholder line instead
        /// of dereferencing null.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine(" - AB Test Save - ");

            if(ActiveABTest != null)
            {
                sb.AppendLine(ActiveABTest.ToString());
            }
            else { sb.AppendLine("Active AB test Null"); }

            return sb.ToString();
        }
    }
}
