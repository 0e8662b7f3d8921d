using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PinEditor.Tests
{
	/// <summary>
	/// Reaches frmMain's private fields and handlers, as the program's own events do.
	/// </summary>
	static class Private
	{
		public static T Get<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		public static object Call(object target, string name, params object[] args)
		{
			try
			{
				return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
			}
			catch (TargetInvocationException ex)
			{
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}

		/// <summary>
		/// A drag event that carries node from source, dropped at point of tree.
		/// </summary>
		public static DragEventArgs Drop(TreeNode node, TreeView source, TreeView tree, System.Drawing.Point point)
		{
			Type infoType = typeof(frmMain).GetNestedType("DragDropInfo", BindingFlags.NonPublic);
			object info = Activator.CreateInstance(infoType, node, source);
			System.Drawing.Point screen = tree.PointToScreen(point);
			return new DragEventArgs(new DataObject(info), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.None);
		}

		/// <summary>
		/// Hands each modal form that opens to answer, as a user would fill it in and close it,
		/// until the returned timer is disposed.
		/// </summary>
		public static Timer OnModal(Action<Form> answer)
		{
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				foreach (Form open in Application.OpenForms)
					if (open.Modal) { answer(open); break; }
			};
			timer.Start();
			return timer;
		}

		public static string TempFile(string extension)
		{
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
		}
	}
}
