// Stand-in for the BackOffice analytics SDK's level attempt event: its fields, turned into CustomParams.
using System;

namespace BackOfficeSDK
{
    public class LevelAttemptInfo
    {
        public int BundleVersion;
        public string ABGroup;
        public bool IsTutorial;
        public int TypeId;
        public int LevelNumber;
        public int Goal1, Goal2, Goal3, Goal4;
        public int TilesRec1, TilesRec2, TilesRec3, TilesRec4;
        public int StepsLim;
        public bool Completed;
        public int AddSteps;
        public int BoostsOnLvl;
        public int BoostsBeforeLvl;
        public int UnusedSteps;
        public int GoldValue;
        public int CoinsSpent;
        public bool NewDepositor;
        public float Gross;
        public int Crown;
        public bool IsDepositorClient;
        public int LevelVer;
        public DateTime LevelVerDate;

        public CustomParams toCustomParams()
        {
            var result = new CustomParams();
            foreach (var field in GetType().GetFields())
            {
                var value = field.GetValue(this);
                if (value is int i) result.PutInt(field.Name, i);
                else if (value is bool b) result.PutInt(field.Name, b ? 1 : 0);
                else if (value is float f) result.PutDouble(field.Name, f);
                else if (value is DateTime d) result.PutString(field.Name, d.ToString("yyyy-MM-dd"));
                else if (value != null) result.PutString(field.Name, value.ToString());
            }
            return result;
        }
    }
}
