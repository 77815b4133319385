using EvneZa.AdminApplication.Entity;
using System;
using System.ComponentModel.DataAnnotations;

namespace EvneZa.AdminApplication.BaseUser.Model
{
	/// <summary>
	/// Form model for a user. Its property names differ in casing from BaseUserEntity, so ToEntity
	/// maps each field by hand. Every string field is limited to 250 characters by validation.
	/// </summary>
	public class BaseUserModel
	{
		/// <summary>
		/// 用户主键
		/// </summary>
		[StringLength(250)]
		public string Userid { get; set; } = null!;
		/// <summary>
		/// 编码
		/// </summary>
		[StringLength(250)]
		public string Encode { get; set; } = null!;
		/// <summary>
		/// 登录账户
		/// </summary>
		[StringLength(250)]
		public string? Account { get; set; }
		/// <summary>
		/// 登录密码
		/// </summary>
		[StringLength(250)]
		public string Password { get; set; } = null!;
		/// <summary>
		/// 密码秘钥
		/// </summary>
		[StringLength(250)]
		public string Secretkey { get; set; } = null!;
		/// <summary>
		/// 姓名
		/// </summary>
		[StringLength(250)]
		public string Realname { get; set; } = null!;
		/// <summary>
		/// 呢成
		/// </summary>
		[StringLength(250)]
		public string Nickname { get; set; } = null!;
		/// <summary>
		/// 头像
		/// </summary>
		[StringLength(250)]
		public string? Headicon { get; set; }
		/// <summary>
		/// 快速查询
		/// </summary>
		[StringLength(250)]
		public string? Quickquery { get; set; }
		/// <summary>
		/// 简拼
		/// </summary>
		[StringLength(250)]
		public string? Simplespelling { get; set; }
		/// <summary>
		/// 性别
		/// </summary>
		public int Gender { get; set; }
		/// <summary>
		/// 生日
		/// </summary>
		public DateTime? Birthday { get; set; }
		/// <summary>
		/// 手机
		/// </summary>
		[StringLength(250)]
		public string? Mobile { get; set; }
		/// <summary>
		/// 座机
		/// </summary>
		[StringLength(250)]
		public string? Telephone { get; set; }
		/// <summary>
		/// 电子邮箱
		/// </summary>
		[StringLength(250)]
		public string? Email { get; set; }
		/// <summary>
		/// QQ号
		/// </summary>
		[StringLength(250)]
		public string? Oicq { get; set; }
		/// <summary>
		/// 微信号
		/// </summary>
		[StringLength(250)]
		public string? Wechat { get; set; }
		/// <summary>
		/// MSN
		/// </summary>
		[StringLength(250)]
		public string? Msn { get; set; }
		/// <summary>
		/// 主管主键
		/// </summary>
		[StringLength(250)]
		public string? Managerid { get; set; }
		/// <summary>
		/// 主管
		/// </summary>
		[StringLength(250)]
		public string? Manager { get; set; }
		/// <summary>
		/// 机构主键
		/// </summary>
		[StringLength(250)]
		public string Organizeid { get; set; } = null!;
		/// <summary>
		/// 部门主键
		/// </summary>
		[StringLength(250)]
		public string Departmentid { get; set; } = null!;
		/// <summary>
		/// 角色主键
		/// </summary>
		[StringLength(250)]
		public string? Roleid { get; set; }
		/// <summary>
		/// 职务主键
		/// </summary>
		[StringLength(250)]
		public string? Dutyid { get; set; }
		/// <summary>
		/// 职务
		/// </summary>
		[StringLength(250)]
		public string? Dutyname { get; set; }
		/// <summary>
		/// 岗位主键
		/// </summary>
		[StringLength(250)]
		public string? Postid { get; set; }
		/// <summary>
		/// 岗位
		/// </summary>
		[StringLength(250)]
		public string? Postname { get; set; }
		/// <summary>
		/// 工作组主键
		/// </summary>
		[StringLength(250)]
		public string Workgroupid { get; set; } = null!;
		/// <summary>
		/// 安全级别
		/// </summary>
		public int Securitylevel { get; set; }
		/// <summary>
		/// 是否在线
		/// </summary>
		public int Useronline { get; set; }
		/// <summary>
		/// 微信公众平台唯一标识
		/// </summary>
		[StringLength(250)]
		public string? Openid { get; set; }
		/// <summary>
		/// 密保问题
		/// </summary>
		[StringLength(250)]
		public string? Question { get; set; }
		/// <summary>
		/// 密保答案
		/// </summary>
		[StringLength(250)]
		public string? Answerquestion { get; set; }
		/// <summary>
		/// 是否多用户同时登陆
		/// </summary>
		public int Checkonline { get; set; }
		/// <summary>
		/// 允许登陆开始时间
		/// </summary>
		public DateTime? Allowstarttime { get; set; }
		/// <summary>
		/// 允许登陆结束时间
		/// </summary>
		public DateTime? Allowendtime { get; set; }
		/// <summary>
		/// 暂停用户开始日期
		/// </summary>
		public DateTime? Lockstartdate { get; set; }
		/// <summary>
		/// 暂停用户结束日期
		/// </summary>
		public DateTime? Lockenddate { get; set; }
		/// <summary>
		/// 首次访问时间
		/// </summary>
		public DateTime? Firstvisit { get; set; }
		/// <summary>
		/// 前次访问时间
		/// </summary>
		public DateTime? Previousvisit { get; set; }
		/// <summary>
		/// 最后访问时间
		/// </summary>
		public DateTime? Lastvisit { get; set; }
		/// <summary>
		/// 访问次数
		/// </summary>
		public int Logoncount { get; set; }
		/// <summary>
		/// 排序码
		/// </summary>
		public int Sortcode { get; set; }
		/// <summary>
		/// 删除标记
		/// </summary>
		public int Deletemark { get; set; }
		/// <summary>
		/// 有效标志
		/// </summary>
		public int Enabledmark { get; set; }
		/// <summary>
		/// 描述
		/// </summary>
		[StringLength(250)]
		public string? Description { get; set; }
		/// <summary>
		/// 创建人主键
		/// </summary>
		[StringLength(250)]
		public string? Createuserid { get; set; }
		/// <summary>
		/// 创建人
		/// </summary>
		[StringLength(250)]
		public string? Createusername { get; set; }
		/// <summary>
		/// 修改人主键
		/// </summary>
		[StringLength(250)]
		public string? Modifyuserid { get; set; }
		/// <summary>
		/// 修改人姓名
		/// </summary>
		[StringLength(250)]
		public string? Modifyusername { get; set; }
		/// <summary>
		/// 模型转为实体
		/// </summary>
		public BaseUserEntity ToEntity()
		{
			// Builds a new entity from every field below. It does not set CreateDate, ModifyDate
			// or ISystem; BaseUserService.SaveForm sets those when it saves.
			var obj = new BaseUserEntity();
			// An empty Userid makes BaseUserService.SaveForm insert a new row, and any other value
			// makes it update the existing row.
			obj.UserId = Userid;
			obj.EnCode = Encode;
			obj.Account = Account;
			obj.Password = Password;
			obj.Secretkey = Secretkey;
			obj.RealName = Realname;
			obj.NickName = Nickname;
			obj.HeadIcon = Headicon;
			obj.QuickQuery = Quickquery;
			obj.SimpleSpelling = Simplespelling;
			// The int fields have no range attribute, so any value passes model validation and is
			// copied as it is.
			obj.Gender = Gender;
			obj.Birthday = Birthday;
			obj.Mobile = Mobile;
			obj.Telephone = Telephone;
			obj.Email = Email;
			obj.OICQ = Oicq;
			obj.WeChat = Wechat;
			obj.MSN = Msn;
			obj.ManagerId = Managerid;
			obj.Manager = Manager;
			obj.OrganizeId = Organizeid;
			obj.DepartmentId = Departmentid;
			obj.RoleId = Roleid;
			obj.DutyId = Dutyid;
			obj.DutyName = Dutyname;
			obj.PostId = Postid;
			obj.PostName = Postname;
			obj.WorkGroupId = Workgroupid;
			obj.SecurityLevel = Securitylevel;
			obj.UserOnLine = Useronline;
			obj.OpenId = Openid;
			obj.Question = Question;
			obj.AnswerQuestion = Answerquestion;
			obj.CheckOnLine = Checkonline;
			obj.AllowStartTime = Allowstarttime;
			obj.AllowEndTime = Allowendtime;
			obj.LockStartDate = Lockstartdate;
			obj.LockEndDate = Lockenddate;
			obj.FirstVisit = Firstvisit;
			obj.PreviousVisit = Previousvisit;
			obj.LastVisit = Lastvisit;
			obj.LogOnCount = Logoncount;
			obj.SortCode = Sortcode;
			obj.DeleteMark = Deletemark;
			// BaseUserService.Enabled treats this as a flag: it turns 1 into 0 and any other value
			// into 1.
			obj.EnabledMark = Enabledmark;
			obj.Description=Description;
			obj.CreateUserId = Createuserid;
			obj.CreateUserName = Createusername;
			obj.ModifyUserId = Modifyuserid;
			// Only the fields declared on this model are copied. Any other entity property keeps
			// the default value of a new BaseUserEntity.
			obj.ModifyUserName = Modifyusername;
			return obj;
		}
	}

}
