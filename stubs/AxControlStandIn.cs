// Stand-in for the part of System.Windows.Forms.AxHost that the two ActiveX wrappers in stubs/ use;
// AxHost itself needs COM, which Mono does not have.
using System.ComponentModel;
using System.Windows.Forms;

namespace Stubs {
    /// <summary>
    /// Keeps the OCX state as given and repaints on every change.
    /// </summary>
    public abstract class AxControlStandIn : Control, ISupportInitialize {
        /// <summary>
        /// Kept as given: the stand-ins have no OCX state of their own.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>
        /// Asks for a repaint and hands the new value back to the setter that stores it.
        /// </summary>
        protected T Changed<T>(T newValue) {
            Invalidate();
            return newValue;
        }
    }
}
