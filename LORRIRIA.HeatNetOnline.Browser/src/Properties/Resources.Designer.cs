namespace LORRIRIA.HeatNetOnline.Browser.Properties
{
	/// <summary>
	/// Typed access to the images and strings in Resources.resx.
	/// </summary>
	internal class Resources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
					resourceMan = new global::System.Resources.ResourceManager("LORRIRIA.HeatNetOnline.Browser.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static global::System.Globalization.CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static System.Drawing.Bitmap exit
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("exit", resourceCulture); }
		}

		internal static System.Drawing.Bitmap web_xml
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("web_xml", resourceCulture); }
		}

		internal static System.Drawing.Bitmap email
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("email", resourceCulture); }
		}

		internal static System.Drawing.Bitmap text
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("text", resourceCulture); }
		}

		internal static System.Drawing.Bitmap network
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("network", resourceCulture); }
		}

		internal static System.Drawing.Bitmap chip
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("chip", resourceCulture); }
		}

		internal static System.Drawing.Bitmap reset
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("reset", resourceCulture); }
		}

		internal static System.Drawing.Bitmap info
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("info", resourceCulture); }
		}

		internal static System.Drawing.Bitmap monitor
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("monitor", resourceCulture); }
		}

		internal static System.Drawing.Bitmap refresh
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("refresh", resourceCulture); }
		}

		internal static System.Drawing.Bitmap help
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("help", resourceCulture); }
		}

		internal static System.Drawing.Bitmap error
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("error", resourceCulture); }
		}

		internal static System.Drawing.Bitmap openfile
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("openfile", resourceCulture); }
		}

		internal static System.Drawing.Bitmap pencil
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("pencil", resourceCulture); }
		}

		internal static string String1
		{
			get { return ResourceManager.GetString("String1", resourceCulture); }
		}
	}
}
