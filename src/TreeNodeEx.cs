/*
 * A tree node with a SubfoldersAdded flag that starts false and changes only through its setter.
 */
using System.Windows.Forms;

namespace RestoreLib
{
	public class TreeNodeEx : TreeNode
	{
		public TreeNodeEx(string text)
			: base(text)
		{
			InitializeComponent();
		}

		void InitializeComponent()
		{
			isSubFoldersAdded = false;
		}

		bool isSubFoldersAdded;

		public bool SubfoldersAdded
		{
			get { return isSubFoldersAdded; }
			set { isSubFoldersAdded = value; }
		}
	}
}
