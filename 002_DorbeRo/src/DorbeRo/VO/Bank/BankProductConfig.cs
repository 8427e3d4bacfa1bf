using System;

namespace DorbeRo.VO.Bank
{
    /// <summary>
    /// The bank's product config as a data file holds it; the local path constants name it as
    /// the type their BankProductConfig file is read back as. Its product list comes in with
    /// the purchasing manager that reads it.
    /// </summary>
    [Serializable]
    public class BankProductConfig
    {
    }
}
