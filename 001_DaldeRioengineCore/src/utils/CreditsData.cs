/*
 * Plain data holders for credits: sections made of entries with header and body text.
 */
using Microsoft.Xna.Framework.Content;

namespace DaldeRio.engineCore.utils
{
	public class CreditsData
	{
		public Section[] Sections;
	}

	public class Section
	{
		public InfoElement[] InfoElements;
	}

	public class InfoElement
	{
		public string Header;
		public string Body;
	}
}
