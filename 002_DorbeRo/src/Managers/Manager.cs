/*
 * Abstract bases for managers. IBehaviour adds an Enabled flag that starts true and only
 * subclasses can change, and Manager overrides Dispose with an empty body.
 */
using MVC.Initializations;

namespace Managers
{
    public abstract class IBehaviour : IInitialize
    {
        #region ---------------------------- Private & protected variables -----------

        private bool _enabled = true;

        #endregion Private & protected variables

        #region ---------------------------- Constructors ----------------------------

        protected IBehaviour()
        {
        }

        #endregion

        #region ---------------------------- Properties ------------------------------

        public virtual bool Enabled
        {
            get
            {
                return _enabled;
            }

            // With a protected setter, outside code can read Enabled but only a subclass can
            // switch it.
            protected set
            {
                _enabled = value;
            }
        }
        #endregion
    }


    public abstract class Manager : IBehaviour
    {
        #region ---------------------------- Constructors ----------------------------

        protected Manager()
        {
        }

        #endregion

        #region ---------------------------- Destructors -----------------------------
        public override void Dispose()
        {
        }
        #endregion
    }
}
