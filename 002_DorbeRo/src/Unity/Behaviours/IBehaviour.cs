/*
 * Base service with an Enabled flag that starts true; outside code can read it, but only
 * subclasses can change it.
 */
using Match2.Services;

namespace Unity.Behaviours
{
    public abstract class IBehaviour : BaseService
    {
        private bool _enabled = true;

        protected IBehaviour()
        {
            
        }

        /// <summary>
        /// Virtual, so a subclass can compute Enabled in its own way.
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                return _enabled;
            }

            protected set
            {
                _enabled = value;
            }
        }
    }
}
