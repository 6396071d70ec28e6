/*
 * Category row that ImportFacade.ImportGroups writes; a null ParentGroup stores a group without a
 * parent.
 */
namespace CalvaRa.Core.Model
{
    public class Group
    {
        public virtual int GroupId { get; set; }
        public virtual int? ParentGroup { get; set; }
        public virtual string GroupName { get; set; }
        public virtual string Description { get; set; }

        public Group() { }
    }
}
