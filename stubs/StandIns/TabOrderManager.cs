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
            /// <summary>Leave the tab order as it is.</summary>
            None,

            /// <summary>Row by row: by top, then by left.</summary>
            AcrossFirst,

            /// <summary>Column by column: by left, then by top.</summary>
            DownFirst
        }

        private readonly Control container;

        public TabOrderManager(Control container)
        {
            this.container = container;
        }

        public void SetTabOrder(TabScheme scheme)
        {
            if (scheme != TabScheme.None)
            {
                SetTabOrder(container, scheme);
            }
        }

        private static void SetTabOrder(Control parent, TabScheme scheme)
        {
            var children = parent.Controls.Cast<Control>();
            var ordered = scheme == TabScheme.AcrossFirst
                ? children.OrderBy(c => c.Top).ThenBy(c => c.Left)
                : children.OrderBy(c => c.Left).ThenBy(c => c.Top);
            var index = 0;
            foreach (var child in ordered.ToList())
            {
                child.TabIndex = index++;
                SetTabOrder(child, scheme);
            }
        }
    }
}
