/*
 * Binds the no-more-moves body view to its data, adding nothing to the base.
 */
using DorbeRo.VO;

namespace DorbeRo.UI.Windows
{
    public class NoMoreMovesBodyMediator : BaseMediatorWithData<NoMoreMovesBodyView, NoMoreMovesBodyVO>
    {
        public NoMoreMovesBodyMediator() : base()
        {
        }
    }
}
