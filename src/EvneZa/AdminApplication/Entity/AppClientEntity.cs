/*
 * Maps a Base_AppClient row keyed by AppClientId. AppClientService looks rows up by AppKey, and
 * AppSecret may be null.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 接入的客户端应用
    /// </summary>
    [Table("Base_AppClient")]
    public class AppClientEntity
    {
        [System.ComponentModel.DataAnnotations.Key]
        public string AppClientId { get; set; }
        public string AppKey { get; set; }
        public string? AppSecret { get; set; }
    }
}
