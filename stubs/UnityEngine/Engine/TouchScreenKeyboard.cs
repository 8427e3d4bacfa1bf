// Stand-in for UnityEngine.TouchScreenKeyboard (Unity engine): no on-screen keyboard; an opened keyboard keeps its text and state until the code closes it.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7, NintendoNetworkAccount = 8, Social = 9, Search = 10, DecimalPad = 11 }

    public class TouchScreenKeyboard
    {
        public enum Status { Visible = 0, Done = 1, Canceled = 2, LostFocus = 3 }

        public static bool isSupported => Application.isMobilePlatform;
        public static bool hideInput { get; set; }
        public static bool visible { get; private set; }
        public static Rect area => new Rect(0, 0, 0, 0);

        private bool _active;

        public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            this.text = text ?? "";
            type = keyboardType;
            active = true;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "") =>
            new TouchScreenKeyboard(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder);

        public string text { get; set; }
        public TouchScreenKeyboardType type { get; }
        public int targetDisplay { get; set; }
        public Status status { get; private set; } = Status.Visible;
        /// <summary>
        /// Nothing here ever sets Done or Canceled, so done and wasCanceled stay false; Unity sets
        /// them from the user.
        /// </summary>
        public bool done => status == Status.Done;
        public bool wasCanceled => status == Status.Canceled;
        public bool active
        {
            get => _active;
            set
            {
                _active = value;
                visible = value;
                if (value) status = Status.Visible;
                else if (status == Status.Visible) status = Status.LostFocus;
            }
        }
    }
}
