using System.Windows.Forms;
using X.CommLib.Logs;
using X.CommLib.Miscellaneous;
using X.CommLib.Persistences;
using X.CommLib.Setting;
using X.CommLib.Threader;

namespace X.CommLib.Ctrl.Updaters
{
}
