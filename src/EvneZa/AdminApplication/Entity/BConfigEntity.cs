/*
 * Maps one row of the base_config table: Id is a database-generated identity key, while BName,
 * BValues, BMark, BGroup, the create and modify user/date pairs, the string Enabled and the float
 * Sort are all nullable.
 */
using EvneZa.AdminApplication.Model;
using System.ComponentModel.DataAnnotations.Schema;
namespace EvneZa.AdminApplication.Entity
{
    [Table("base_config")]
    public class BConfigEntity

    {
        [System.ComponentModel.DataAnnotations.Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string? BName { get; set; }
        public string? BValues { get; set; }
        public string? BMark { get; set; }
        public string? BGroup { get; set; }
        public string? CreateUser { get; set; }
        public DateTime? CreateDate { get; set; }
        public string? ModifyUser { get; set; }
        public DateTime? ModifyDate { get; set; }
        public string? Enabled { get; set; }
        public float? Sort { get; set; }
         

    }
}
