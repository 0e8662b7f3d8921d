using System.Collections.Generic;
using System.Windows.Forms;

namespace PinEditor
{
	/// <summary>
	/// Узел дерева с папкой.
	/// </summary>
	public class FolderNode : TreeNode
	{
		public FolderNode(string name) : base(name, 1, 1)
		{
		}

		/// <summary>
		/// Полная копия папки с подпапками и метками.
		/// </summary>
		public FolderNode CloneFolder()
		{
			FolderNode result = new FolderNode(Text);
			foreach (TreeNode node in Nodes)
			{
				if (node is FolderNode) result.Nodes.Add(((FolderNode)node).CloneFolder());
				else if (node is PinNode) result.Nodes.Add(((PinNode)node).CloneNode());
			}
			return result;
		}

		/// <summary>
		/// Все метки папки и подпапок по порядку дерева.
		/// </summary>
		public List<PinNode> GetPinList()
		{
			List<PinNode> result = new List<PinNode>();
			foreach (TreeNode node in Nodes)
			{
				if (node is FolderNode) result.AddRange(((FolderNode)node).GetPinList());
				else if (node is PinNode) result.Add((PinNode)node);
			}
			return result;
		}
	}
}
