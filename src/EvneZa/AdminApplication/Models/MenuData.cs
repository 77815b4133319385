/*
 * A menu node with id, name, icon, URL and child menus.
 */
namespace EvneZa.AdminApplication.Models
{
    /// <summary>
    /// 菜单节点
    /// </summary>
    public class MenuData
    {
        /// <summary>
        /// Sets only id, name and icon. url and menus stay null until assigned.
        /// </summary>
        public MenuData(string id, string name, string icon)
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
        }

        public string id { get; set; }
        public string name { get; set; }
        public string icon { get; set; }
        public string url { get; set; }
        public List<MenuData> menus { get; set; }
    }
}
