/*
 * Filter and option enums; Level is 1, so a default EFilter matches no member.
 */
namespace serverEditor.model.Enums {
    public enum EFilter {
        Level = 1
    }

    public enum EOption {
        RANGE = 0
    }
}
