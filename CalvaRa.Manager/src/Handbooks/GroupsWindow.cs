/*
 * Shows product groups as a tree grown from the root group and lets the user add, rename, delete,
 * move and export them. Every change goes through GroupProvider, and then LoadGroups rebuilds the
 * whole tree from fresh data. After the rebuild it reselects a group by id, or falls back to the
 * root. Each node carries its Group in Tag, which SelectedGroup reads back. Deletion is refused
 * for the root, for groups with subgroups and for groups that still hold goods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник групп товаров: дерево от корневой группы.
	/// </summary>
	public class GroupsWindow : Form
	{
		/// <summary>
		/// Each node's Tag holds the Group it shows, as set by CreateNode.
		/// </summary>
		private TreeView groupsTree;

		private void InitializeComponent()
		{
			groupsTree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
			SuspendLayout();
			ClientSize = new Size(610, 320);
			Controls.Add(groupsTree);
			Controls.Add(HandbookHelper.CreateToolbar(
				HandbookHelper.CreateButton(@"Добавить", 110, addButton_Click),
				HandbookHelper.CreateButton(@"Изменить", 110, editButton_Click),
				HandbookHelper.CreateButton(@"Удалить", 110, deleteButton_Click),
				HandbookHelper.CreateButton(@"Переместить", 110, moveButton_Click),
				HandbookHelper.CreateButton(@"Экспорт в Excel", 130, exportButton_Click)));
			Text = @"Группы товаров";
			Load += GroupsWindow_Load;
			ResumeLayout(false);
		}

		public GroupsWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Выбранная группа или null.
		/// </summary>
		private Group SelectedGroup
		{
			get
			{
				// The cast relies on every node having been created by CreateNode, so Tag is
				// always a Group.
				return groupsTree.SelectedNode == null ? null : (Group) groupsTree.SelectedNode.Tag;
			}
		}

		/// <summary>
		/// Строит дерево групп от корня и выбирает группу с ИД selectedId (иначе корень).
		/// </summary>
		private void LoadGroups(int selectedId)
		{
			try
			{
				var provider = new GroupProvider();
				var root = provider.GetRoot();
				var groups = provider.GetAll();
				// Maps group id to its node, filled during CreateNode's recursion, so the
				// requested group can be found and selected after the rebuild.
				var nodes = new Dictionary<int, TreeNode>();

				// Redrawing is suspended while all nodes are cleared and re-added, then resumed
				// once the tree is complete and expanded.
				groupsTree.BeginUpdate();
				groupsTree.Nodes.Clear();
				// When GetRoot returns null the tree stays empty and the selection below becomes
				// null.
				if (root != null)
				{
					groupsTree.Nodes.Add(CreateNode(root, groups, nodes));
				}
				groupsTree.ExpandAll();
				groupsTree.EndUpdate();

				TreeNode selected;
				// A group with id 5 that was added under, edited or moved is found here and
				// reselected. On load the id is 0, which matches nothing unless some group has id
				// 0, so the root node is selected.
				groupsTree.SelectedNode = nodes.TryGetValue(selectedId, out selected)
				                          	? selected
				                          	: (groupsTree.Nodes.Count != 0 ? groupsTree.Nodes[0] : null);
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowError(@"загрузки групп товаров", ex);
			}
		}

		/// <summary>
		/// Создаёт узел группы со всеми её потомками.
		/// </summary>
		private static TreeNode CreateNode(Group group, IList<Group> groups, Dictionary<int, TreeNode> nodes)
		{
			var node = new TreeNode(group.GroupName) { Tag = group };
			// Only groups reachable from the root through ParentGroup links get a node. Any other
			// group is neither shown nor selectable.
			nodes[group.GroupId] = node;

			// Each call scans the full list for children, so n groups cost about n×n comparisons.
			foreach (var child in groups.Where(x => x.ParentGroup == group.GroupId))
			{
				node.Nodes.Add(CreateNode(child, groups, nodes));
			}

			return node;
		}

		private void GroupsWindow_Load(object sender, EventArgs e)
		{
			LoadGroups(0);
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			var parent = SelectedGroup;
			// The new group becomes a child of the selected one, so nothing happens without a
			// selection.
			if (parent == null)
			{
				return;
			}

			string name = string.Empty;
			string description = string.Empty;
			if (!HandbookHelper.AskNameAndDescription(@"Новая группа", ref name, ref description))
			{
				return;
			}

			// Run shows any error itself. The tree is reloaded either way, and the parent is
			// reselected.
			HandbookHelper.Run(@"добавления группы", () => new GroupProvider().AddGroup(name, parent.GroupId, description));
			LoadGroups(parent.GroupId);
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			var group = SelectedGroup;
			if (group == null)
			{
				return;
			}

			string name = group.GroupName;
			string description = group.Description;
			if (!HandbookHelper.AskNameAndDescription(@"Изменение группы", ref name, ref description))
			{
				return;
			}

			HandbookHelper.Run(@"изменения группы", () => new GroupProvider().EditGroup(group.GroupId, name, description));
			LoadGroups(group.GroupId);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			var group = SelectedGroup;
			if (group == null)
			{
				return;
			}

			try
			{
				// A null ParentGroup marks the root.
				if (group.ParentGroup == null)
				{
					HandbookHelper.Warn(@"Корневую группу удалить нельзя!");
					return;
				}

				if (new GroupProvider().GetAll().Any(x => x.ParentGroup == group.GroupId))
				{
					HandbookHelper.Warn(@"Группа содержит подгруппы. Удаление невозможно!");
					return;
				}

				if (!new GoodsProvider().IsEmptyGroup(group.GroupId))
				{
					HandbookHelper.Warn(@"Группа содержит товары. Удаление невозможно!");
					return;
				}

				if (!HandbookHelper.Confirm(string.Format(@"Удалить группу ""{0}""?", group.GroupName)))
				{
					return;
				}

				new GroupProvider().DeleteById(group.GroupId);
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowFailure(@"удаления группы", ex);
			}

			// Reached after a successful delete or a failure; the early returns skip it. The
			// parent is reselected, and a null parent falls back to 0, which selects the root.
			LoadGroups(group.ParentGroup ?? 0);
		}

		private void moveButton_Click(object sender, EventArgs e)
		{
			var group = SelectedGroup;
			if (group == null)
			{
				return;
			}

			try
			{
				// Сама группа в список не входит: перенос группы в саму себя разорвал бы дерево.
				var targets = new GroupProvider().GetAll().Where(x => x.GroupId != group.GroupId).ToList();

				using (var dialog = new InputDialog(@"Перемещение группы"))
				{
					var targetBox = dialog.AddCombo(@"В группу:", targets, "GroupName");
					// Cancelling, or an empty target list, returns before the reload.
					if (dialog.ShowDialog() != DialogResult.OK || targetBox.SelectedItem == null)
					{
						return;
					}

					// Moving keeps the group's id, so the reload below can reselect it under its
					// new parent.
					new GroupProvider().ChangeParent(group.GroupId, ((Group) targetBox.SelectedItem).GroupId);
				}
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowFailure(@"перемещения группы", ex);
			}

			LoadGroups(group.GroupId);
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			HandbookHelper.Export(@"Groups.xls", file => ExportFacade.ExportGroups(new GroupProvider().GetAll().ToList(), file));
		}
	}
}
