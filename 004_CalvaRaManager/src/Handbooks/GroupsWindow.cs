using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник групп товаров: дерево от корневой группы.
	/// </summary>
	public class GroupsWindow : Form
	{
		#region Designer

		private FlowLayoutPanel buttonsPanel;
		private Button addButton;
		private Button editButton;
		private Button deleteButton;
		private Button moveButton;
		private Button exportButton;
		private TreeView groupsTree;

		private void InitializeComponent()
		{
			buttonsPanel = new FlowLayoutPanel();
			addButton = new Button();
			editButton = new Button();
			deleteButton = new Button();
			moveButton = new Button();
			exportButton = new Button();
			groupsTree = new TreeView();
			SuspendLayout();
			// buttonsPanel
			buttonsPanel.Controls.AddRange(new Control[] { addButton, editButton, deleteButton, moveButton, exportButton });
			buttonsPanel.Dock = DockStyle.Top;
			buttonsPanel.Height = 33;
			// addButton
			addButton.Size = new Size(110, 25);
			addButton.Text = @"Добавить";
			addButton.Click += addButton_Click;
			// editButton
			editButton.Size = new Size(110, 25);
			editButton.Text = @"Изменить";
			editButton.Click += editButton_Click;
			// deleteButton
			deleteButton.Size = new Size(110, 25);
			deleteButton.Text = @"Удалить";
			deleteButton.Click += deleteButton_Click;
			// moveButton
			moveButton.Size = new Size(110, 25);
			moveButton.Text = @"Переместить";
			moveButton.Click += moveButton_Click;
			// exportButton
			exportButton.Size = new Size(130, 25);
			exportButton.Text = @"Экспорт в Excel";
			exportButton.Click += exportButton_Click;
			// groupsTree
			groupsTree.Dock = DockStyle.Fill;
			groupsTree.HideSelection = false;
			// GroupsWindow
			ClientSize = new Size(610, 320);
			Controls.Add(groupsTree);
			Controls.Add(buttonsPanel);
			Text = @"Группы товаров";
			Load += GroupsWindow_Load;
			ResumeLayout(false);
		}

		#endregion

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
				var nodes = new Dictionary<int, TreeNode>();

				groupsTree.BeginUpdate();
				groupsTree.Nodes.Clear();
				if (root != null)
				{
					groupsTree.Nodes.Add(CreateNode(root, groups, nodes));
				}
				groupsTree.ExpandAll();
				groupsTree.EndUpdate();

				TreeNode selected;
				groupsTree.SelectedNode = nodes.TryGetValue(selectedId, out selected)
				                          	? selected
				                          	: (groupsTree.Nodes.Count != 0 ? groupsTree.Nodes[0] : null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки групп товаров произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Создаёт узел группы со всеми её потомками.
		/// </summary>
		private static TreeNode CreateNode(Group group, IList<Group> groups, Dictionary<int, TreeNode> nodes)
		{
			var node = new TreeNode(group.GroupName);
			node.Tag = group;
			nodes[group.GroupId] = node;

			foreach (var child in groups.Where(x => x.ParentGroup == group.GroupId))
			{
				node.Nodes.Add(CreateNode(child, groups, nodes));
			}

			return node;
		}

		/// <summary>
		/// Запрашивает название и описание группы; false, если пользователь отказался.
		/// </summary>
		private static bool AskGroup(string caption, ref string name, ref string description)
		{
			using (var dialog = new InputDialog(caption))
			{
				var nameBox = dialog.AddText(@"Название:", name);
				var descriptionBox = dialog.AddText(@"Описание:", description);

				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return false;
				}

				name = nameBox.Text.Trim();
				description = descriptionBox.Text.Trim();
				return true;
			}
		}

		private void GroupsWindow_Load(object sender, EventArgs e)
		{
			LoadGroups(0);
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			var parent = SelectedGroup;
			if (parent == null)
			{
				return;
			}

			string name = string.Empty;
			string description = string.Empty;
			if (!AskGroup(@"Новая группа", ref name, ref description))
			{
				return;
			}

			try
			{
				new GroupProvider().AddGroup(name, parent.GroupId, description);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время добавления группы произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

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
			if (!AskGroup(@"Изменение группы", ref name, ref description))
			{
				return;
			}

			try
			{
				new GroupProvider().EditGroup(group.GroupId, name, description);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время изменения группы произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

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
				if (group.ParentGroup == null)
				{
					MessageBox.Show(@"Корневую группу удалить нельзя!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (new GroupProvider().GetAll().Any(x => x.ParentGroup == group.GroupId))
				{
					MessageBox.Show(@"Группа содержит подгруппы. Удаление невозможно!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (!new GoodsProvider().IsEmptyGroup(group.GroupId))
				{
					MessageBox.Show(@"Группа содержит товары. Удаление невозможно!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (MessageBox.Show(string.Format(@"Удалить группу ""{0}""?", group.GroupName), @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				new GroupProvider().DeleteById(group.GroupId);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время удаления группы произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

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
					if (dialog.ShowDialog() != DialogResult.OK || targetBox.SelectedItem == null)
					{
						return;
					}

					new GroupProvider().ChangeParent(group.GroupId, ((Group) targetBox.SelectedItem).GroupId);
				}
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время перемещения группы произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadGroups(group.GroupId);
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = @"Excel (*.xls) | *.xls";
				dialog.FileName = @"Groups.xls";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					ExportFacade.ExportGroups(new GroupProvider().GetAll().ToList(), dialog.FileName);
					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время экспорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
