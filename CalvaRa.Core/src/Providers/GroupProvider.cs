using CalvaRa.Core.Helpers;
using CalvaRa.Core.Model;
using CalvaRa.Helper;
using NHibernate;
using NHibernate.Criterion;

namespace CalvaRa.Core.Providers
{
    /// <summary>
    /// Провайдер работы с группами:
    /// редактирование, чтение иерархии
    /// </summary>
    public class GroupProvider : BaseProvider<Group>
    {
        /// <summary>
        /// Добавление новой группы
        /// </summary>
        /// <param name="name">Имя группы</param>
        /// <param name="parent">ИД родителя</param>
        /// <param name="description">Описание</param>
        public void AddGroup(string name, int parent, string description)
        {
            // The parent is stored as a plain id, so nothing here checks that a group with that id
            // exists.
            Group group = new Group()
            {
                GroupName = name,
                Description = description,
                ParentGroup = parent
            };
            this.SaveOrUpdate(group);
        }

        /// <summary>
        /// Редактирование группы
        /// </summary>
        /// <param name="id">ИД группы</param>
        /// <param name="name">Новое имя группы</param>
        /// <param name="description">Новое описание группы</param>
        public void EditGroup(int id, string name, string description)
        {
            // The whole edit runs in one short-lived session; an id with no group makes Get return
            // null and the assignment below throws.
            using (var session = NHibernateConfig.GetNewSession())
            {
                Group grp = session.Get<Group>(id);
                grp.GroupName = name;
                grp.Description = description;

                session.Update(grp);
                session.Flush();
            }
        }

        /// <summary>
        /// Получить корневую группу
        /// </summary>
        /// <returns>Описание корневой группы</returns>
        public Group GetRoot()
        {
            // The root is the one group with no parent; UniqueResult throws if more than one such
            // group is stored and returns null if none is.
            using (var session = NHibernateConfig.GetNewSession())
            {
                return session.CreateCriteria<Group>()
                              .Add(Restrictions.IsNull("ParentGroup"))
                              .UniqueResult<Group>();
            }
        }

        /// <summary>
        /// Является ли child потомком parent
        /// </summary>
        /// <param name="childId">ИД потенциального потомка</param>
        /// <param name="parentId">ИД потенциального родителя</param>
        /// <returns>true - является потомком, иначе false</returns>
        public bool IsChild(int childId, int parentId)
        {
            // Walks up the parent chain one Get at a time until it reaches parentId or a group
            // with no parent. A group is not counted as its own child, and a cycle in the stored
            // parents would never end.
            using (var session = NHibernateConfig.GetNewSession())
            {
                while (true)
                {
                    var grp = session.Get<Group>(childId);
                    if (grp == null)
                    {
                        // This is thrown for a missing starting id and also for any missing
                        // ancestor along the chain.
                        throw new CalvaRaException("Группа не существует!");
                    }
                    if (grp.ParentGroup == null)
                    {
                        return false;
                    }
                    if (grp.ParentGroup.Value == parentId)
                    {
                        return true;
                    }
                    // Move one level up and test the next parent.
                    childId = grp.ParentGroup.Value;
                }
            }
        }

        /// <summary>
        /// Прямой ли потомок child у parent
        /// </summary>
        /// <param name="childId">Потенциальный потомок</param>
        /// <param name="parentId">Потенциальный родитель</param>
        /// <returns>true - является прямым потомком, иначе false</returns>
        public bool IsDirectChild(int childId, int parentId)
        {
            using (var session = NHibernateConfig.GetNewSession())
            {
                // Only the immediate parent is compared, so a grandchild gives false here.
                var grp = session.Get<Group>(childId);
                if (grp == null)
                {
                    throw new CalvaRaException("Группа не существует!");
                }
                if (grp.ParentGroup != null)
                {
                    if (grp.ParentGroup.Value == parentId)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Смена родительской группы
        /// </summary>
        /// <param name="groupId">ИД группы, которая переносится</param>
        /// <param name="newParent">ИД новой родительской группы</param>
        public void ChangeParent(int groupId, int newParent)
        {
            // Moving a group under one of its own descendants would cut that branch off from the
            // root and form a loop, so such a move is refused, and so is moving a group under
            // itself, which IsChild does not count as its own child.
            if (groupId != newParent && !this.IsChild(newParent, groupId))
            {
                using (var session = NHibernateConfig.GetNewSession())
                {
                    // Both groups are loaded so that a missing group or a missing new parent gives
                    // a clear error rather than a dangling parent id.
                    var groupEntity = session.Get<Group>(groupId);
                    var newParentEntity = session.Get<Group>(newParent);
                    if (groupEntity == null || newParentEntity == null)
                    {
                        throw new CalvaRaException("Группа не существует!");
                    }
                    groupEntity.ParentGroup = newParent;

                    session.Update(groupEntity);
                    session.Flush();
                }
            }
            else
            {
                throw new CalvaRaException("Попытка нарушения структуры дерева!");
            }
        }
    }
}
