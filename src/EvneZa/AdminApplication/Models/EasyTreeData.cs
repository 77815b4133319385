/*
 * A tree node with id, text, icon class, state, a checked flag, attributes and child nodes.
 */
namespace EvneZa.AdminApplication.Models
{
    /// <summary>
    /// 树节点
    /// </summary>
    public class EasyTreeData
    {
        public EasyTreeData()
        {
        }

        /// <summary>
        /// Sets the four display fields. Checked stays false and Children starts empty.
        /// </summary>
        public EasyTreeData(string id, string text, string iconCls, string state)
        {
            Id = id;
            Text = text;
            IconCls = iconCls;
            State = state;
        }

        public string Id { get; set; }
        public string Text { get; set; }
        public string IconCls { get; set; }
        public string State { get; set; }
        public bool Checked { get; set; }
        public string Attributes { get; set; }
        /// <summary>
        /// Starts as an empty list, so children can be added without a null check.
        /// </summary>
        public List<EasyTreeData> Children { get; set; } = new List<EasyTreeData>();
    }
}
