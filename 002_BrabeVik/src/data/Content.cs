using DaldeRio.engineCore.utils;

namespace BrabeVik.data
{
    /// <summary>
    /// Content names shared by the menu screens.
    /// </summary>
    public static class Content
    {
        public const AssetLoader.ContentType MENU = AssetLoader.ContentType.MENU;
        public const string UIPRIMARY = "ui/UI_PrimaryXML";
    }
}
