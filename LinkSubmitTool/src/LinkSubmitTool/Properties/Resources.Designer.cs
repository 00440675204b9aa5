using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace LinkSubmitTool.Properties
{
	[DebuggerNonUserCode]
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager Manager
		{
			get
			{
				if (object.ReferenceEquals(Resources.resourceMan, null))
				{
					Resources.resourceMan = new ResourceManager("LinkSubmitTool.Properties.Resources", typeof(Resources).Assembly);
				}
				return Resources.resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return Resources.resourceCulture;
			}
			set
			{
				Resources.resourceCulture = value;
			}
		}

		internal static Bitmap LoadBitmap1()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6114), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap2()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6148), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap3()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6218), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap4()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6288), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap5()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6358), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap6()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6428), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap7()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6498), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap8()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6520), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static string LoadString()
		{
			return Resources.Manager.GetString(Strings.LogFileNames.oh9b2a94NS(6538), Resources.resourceCulture);
		}

		internal static Bitmap LoadBitmap9()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6566), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap10()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6580), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap11()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6616), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap12()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6640), Resources.resourceCulture);
			return (Bitmap)@object;
		}

		internal static Bitmap LoadBitmap13()
		{
			object @object = Resources.Manager.GetObject(Strings.LogFileNames.oh9b2a94NS(6674), Resources.resourceCulture);
			return (Bitmap)@object;
		}
	}
}
