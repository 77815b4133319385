/*
 * Maps a Base_AppLog row, with an id the database generates and the application, time, message and
 * logger of each entry.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace EvneZa.AdminApplication.Entity
{
    /// <summary>
    /// 应用日志
    /// </summary>
    [Table("Base_AppLog")]
    public class AppLogEntity
    {
        /// <summary>
        /// Identity key: the database assigns the value on insert, so new rows leave it at zero.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Application { get; set; }
        public DateTime Logged { get; set; }
        public string Message { get; set; }
        public string Logger { get; set; }
    }
}
