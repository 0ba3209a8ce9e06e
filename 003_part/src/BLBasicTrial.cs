/*
 * Exposes one behaviour library. The enums give the numeric ids of its trees, actions and
 * decorators. The library bytes and the parsed Library load lazily on first use, through a shared
 * instance that the static helpers create on demand. InstantiateTree and Type map between TreeType
 * values and tree objects.
 */
using UnityEngine;
using Behave.Assets;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

public class BLBasicTrial : IBehaveAsset
{
	public enum PriorityType : int
	{
		Unknown = 0,
	}

	public enum TreeType : int
	{
		TrialBehaviors_Tree1 = 0,
		Unknown = 1,
	}

	public enum ActionType : int
	{
		ConditionalFirstAction = 1,
		ChangeColor = 2,
		Move = 3,
		Unknown = 4,
	}

	public enum DecoratorType : int
	{
		FirstActionCondition = 5,
		Unknown = 6,
	}

	public enum ContextType : int
	{
		Unknown = 0,
	}

	public static bool IsAction(int id)
	{
		// Ids 1 to 4 are the three actions plus ActionType.Unknown (4).
		return id >= 1 && id <= 4;
	}

	public static bool IsDecorator(int id)
	{
		// Ids 5 and 6 are the decorator plus DecoratorType.Unknown.
		return id >= 5 && id <= 6;

	}

	private byte[] data;
	public byte[] Data
	{
		get
		{
			if (data == null)
			{
				data = Behave.Runtime.Resources.GetByteResource("LibraryData", System.Reflection.Assembly.GetExecutingAssembly());
			}
			return data;
		}

		// Assigned values are discarded, so Data always comes from the embedded resource.
		set
		{

		}
	}
	private Library libraryAsset;
	public Library Library
	{
		get
		{
			if (libraryAsset == null)
			{
				libraryAsset = Library.LoadFromData(Data);
			}
			return libraryAsset;
		}
	}

	private static BLBasicTrial m_Instance = null;
	private static BLBasicTrial Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new BLBasicTrial ();
			}
			return m_Instance;
		}
	}

	public static object TreeAssetData(int collectionIDX, int treeIDX, Behave.Runtime.Tree tree)
	{
		// The tree argument is not read; lookup uses only the two indexes.
		return Instance.Library.Collections[collectionIDX].Trees[treeIDX];
	}

	public static Tree InstantiateTree(TreeType treeType, IAgent agent)
	{
		switch((TreeType)treeType)
		{
			case TreeType.TrialBehaviors_Tree1: return new BasicTrialTree(agent);
		}

		// Any other value, including TreeType.Unknown, yields null.
		return null;
	}

	public static TreeType Type(Tree tree)
	{
		// This reverses InstantiateTree, so each new tree maps back to its TreeType.
		if (tree is BasicTrialTree ) { return TreeType.TrialBehaviors_Tree1; }

		return TreeType.Unknown;
	}
}
