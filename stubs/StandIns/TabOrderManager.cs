// Stand-in for SMcMaster.TabOrderManager, NOT the real library. Written from what the callers use:
// it sets the TabIndex of a container's child controls by their position, recursively.
using System.Linq;
using System.Windows.Forms;

namespace SMcMaster
{
    public class TabOrderManager
    {
        public enum TabScheme
        {
            /// <summary>Row by row: by top, then by left.</summary>
            AcrossFirst
        }

        private readonly Control container;

        public TabOrderManager(Control container)
        {
            this.container = container;
        }

        public void SetTabOrder(TabScheme scheme)
        {
            SetTabOrder(container);
        }

        private static void SetTabOrder(Control parent)
        {
            var index = 0;
            foreach (var child in parent.Controls.Cast<Control>().OrderBy(c => c.Top).ThenBy(c => c.Left).ToList())
            {
                child.TabIndex = index++;
                SetTabOrder(child);
            }
        }
    }
}
