/*
 * Plain data for one binding: source object and property, target object and property.
 */
namespace MVC.Bindings
{
    public class Chain
    {
        public object From;
        public string FromProperty;
        public object To;
        public string ToProperty;
    }
}
