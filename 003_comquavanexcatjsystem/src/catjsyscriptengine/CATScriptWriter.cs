using System;
namespace com.quavanex.catjsystem.catjsyscriptengine
{
	/// <summary>
	/// Writes a replay script of recorded requests; the objects it writes (toScript) tell it the
	/// classes the replay needs.
	/// </summary>
	public class CATScriptWriter
	{
		private java.util.Vector _classesForReplay = new java.util.Vector();

		public CATScriptWriter()
		{
		}

		/// <summary>
		/// Notes a class the replay of the script needs; each class is noted once, in order of
		/// first need.
		/// </summary>
		public virtual void  needClassForReplay(java.lang.Class iClass)
		{
			lock (_classesForReplay)
			{
				if (!_classesForReplay.contains(iClass))
					_classesForReplay.addElement(iClass);
			}
		}
	}
}
