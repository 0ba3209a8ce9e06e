/*
 * Switches the scene between a default look and a scent look. changeEnvironment picks either every
 * Default field or every Scent field. It then applies them to the active terrain, the skybox and
 * the meshes under several named scene groups. It also asks the AI characters to change their own
 * textures and shows or hides the children of ScentObjects to match. Awake applies the default
 * look once when the component loads.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = System.Array;

[Serializable]
public class TextureChange : MonoBehaviour
{
	/// <summary>
	/// Each Default/Scent pair holds the two alternatives for one part of the scene, and both
	/// arrays should list textures in the same order as the slots they fill.
	/// </summary>
	public Texture2D[] terrainDefault;
	public Texture2D[] terrainScent;
	public Texture2D[] detailsDefault;
	public Texture2D[] detailsScent;
	public Material skyboxDefault;
	public Material skyboxScent;
	public Texture2D[] rocksDefault;
	public Texture2D[] rocksScent;
	public Texture2D[] treesDefault;
	public Texture2D[] treesScent;
	public Texture2D[] mossDefault;
	public Texture2D[] mossScent;
	public Texture2D[] cavePlatformsDefault;
	public Texture2D[] cavePlatformsScent;

	public virtual void Awake()
	{
		// Starts the scene from the default look, so the Default fields set the first appearance.
		this.changeEnvironment("Default");
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Walks only the direct children of group and sets material i of each child's MeshRenderer to
	/// to[i]. A null group or an empty array only logs a message and changes nothing.
	/// </summary>
	public virtual void ReplaceObjectTextures(GameObject group, Texture2D[] to)
	{
		if (group == null)
		{
			Debug.Log("Error: Trying to change texture on a nonexistant group");
		}
		else if (((Array) to).Length <= 0)
		{
			Debug.Log("Error: Trying to change object textures to empty array");
		}
		else
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(group.transform);
			while (enumerator.MoveNext())
			{
				object obj = enumerator.Current;
				if (!(obj is Transform))
				{
					obj = RuntimeServices.Coerce(obj, typeof(Transform));
				}
				Transform transform = (Transform) obj;
				GameObject gameObject = transform.gameObject;
				UnityRuntimeServices.Update(enumerator, transform);
				// Renderer.materials gives the materials of this one renderer, so setting
				// mainTexture here does not retexture other objects that share the same material
				// asset.
				object obj2 = UnityRuntimeServices.GetProperty(gameObject.GetComponent("MeshRenderer"), "materials");
				// A count mismatch is only logged; the loop below textures as many materials as
				// there are textures, and leaves any others as they are.
				if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(obj2, "Length"), ((Array) to).Length))
				{
					Debug.Log("Warning: trying to set textures on an environment object with unequal number of textures. Proceeding anyway.");
				}
				// The loop stops at the shorter of the two counts. For example, a child with 3
				// materials and 2 textures gets materials 0 and 1 replaced, and material 2 keeps
				// its texture.
				for (int i = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", i, UnityRuntimeServices.GetProperty(obj2, "length"))) && i < ((Array) to).Length; i++)
				{
					RuntimeServices.SetProperty(RuntimeServices.GetSlice(obj2, string.Empty, new object[] { i }), "mainTexture", to[i]);
				}
			}
		}
	}

	public virtual void ReplaceTerrainTextures(Texture2D[] terrainTo, Texture2D[] detailsTo)
	{
		// Texture i goes to terrain layer i and detail layer i.
		SplatPrototype[] splatPrototypes = Terrain.activeTerrain.terrainData.splatPrototypes;
		DetailPrototype[] detailPrototypes = Terrain.activeTerrain.terrainData.detailPrototypes;
		for (int i = 0; i < ((Array) splatPrototypes).Length; i++)
		{
			splatPrototypes[i].texture = terrainTo[i];
		}
		for (int i = 0; i < ((Array) detailPrototypes).Length; i++)
		{
			detailPrototypes[i].prototypeTexture = detailsTo[i];
		}
		// The edited arrays are assigned back to terrainData so the change takes effect.
		// RefreshPrototypes and Flush then make the terrain redraw with the new textures.
		Terrain.activeTerrain.terrainData.splatPrototypes = splatPrototypes;
		Terrain.activeTerrain.terrainData.detailPrototypes = detailPrototypes;
		Terrain.activeTerrain.terrainData.RefreshPrototypes();
		Terrain.activeTerrain.Flush();
	}

	public virtual void changeEnvironment(string creature)
	{
		Texture2D[] to = null;
		Texture2D[] detailsTo = null;
		Material skybox = null;
		Texture2D[] @object = null;
		Texture2D[] group = null;
		Texture2D[] energy = null;
		Texture2D[] cavePlatforms = null;
		// Only the exact string "Defensive" selects the scent set, and any other value, including
		// null, selects the defaults.
		if (creature == "Defensive")
		{
			to = terrainScent;
			detailsTo = detailsScent;
			skybox = skyboxScent;
			@object = rocksScent;
			group = treesScent;
			energy = mossScent;
			cavePlatforms = cavePlatformsScent;
		}
		else
		{
			to = terrainDefault;
			detailsTo = detailsDefault;
			skybox = skyboxDefault;
			@object = rocksDefault;
			group = treesDefault;
			energy = mossDefault;
			cavePlatforms = cavePlatformsDefault;
		}
		this.ReplaceTerrainTextures(to, detailsTo);
		RenderSettings.skybox = skybox;
		// The rock textures serve three groups, the tree textures serve three more, and the wall
		// and cave platform groups each get their own set.
		this.ReplaceObjectTextures(GameObject.Find("CavePillars"), @object);
		this.ReplaceObjectTextures(GameObject.Find("CaveWalls"), @object);
		this.ReplaceObjectTextures(GameObject.Find("Rocks"), @object);
		this.ReplaceObjectTextures(GameObject.Find("DistanceTrees"), group);
		this.ReplaceObjectTextures(GameObject.Find("MangroveRoots"), group);
		this.ReplaceObjectTextures(GameObject.Find("MangroveTrunks"), group);
		this.ReplaceObjectTextures(GameObject.Find("Walls"), energy);
		this.ReplaceObjectTextures(GameObject.Find("CavePlatforms"), cavePlatforms);
		// Only direct children named Pathers, Antagonists or Territorials are scanned.
		// ChangeTextures is then called with no arguments on a component of each of their
		// children, so those components choose their own textures.
		GameObject gameObject = GameObject.Find("AI Characters");
		object index = null;
		object index2 = null;
		index = 0;
		// index is a boxed number compared and incremented through runtime operators, and it still
		// counts 0 up to childCount minus one like an ordinary int loop.
		for (; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", index, gameObject.transform.childCount)); index = RuntimeServices.InvokeBinaryOperator("op_Addition", index, (object) 1))
		{
			if (((UnityEngine.Object) gameObject.transform.GetChild(RuntimeServices.UnboxInt32(index))).name == "Pathers")
			{
				Transform transform = gameObject.transform.GetChild(RuntimeServices.UnboxInt32(index));
				index2 = 0;
				for (; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", index2, transform.transform.childCount)); index2 = RuntimeServices.InvokeBinaryOperator("op_Addition", index2, (object) 1))
				{
					GameObject gameObject2 = transform.transform.GetChild(RuntimeServices.UnboxInt32(index2)).gameObject;
					UnityRuntimeServices.Invoke(gameObject2.GetComponent("DefendChanges"), "ChangeTextures", new object[0], typeof(MonoBehaviour));
				}
			}
			else if (((UnityEngine.Object) gameObject.transform.GetChild(RuntimeServices.UnboxInt32(index))).name == "Antagonists" || ((UnityEngine.Object) gameObject.transform.GetChild(RuntimeServices.UnboxInt32(index))).name == "Territorials")
			{
				Transform transform2 = gameObject.transform.GetChild(RuntimeServices.UnboxInt32(index));
				index2 = 0;
				for (; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", index2, transform2.transform.childCount)); index2 = RuntimeServices.InvokeBinaryOperator("op_Addition", index2, (object) 1))
				{
					GameObject gameObject3 = transform2.transform.GetChild(RuntimeServices.UnboxInt32(index2)).gameObject;
					UnityRuntimeServices.Invoke(gameObject3.GetComponent("TerritorialChanges"), "ChangeTextures", new object[0], typeof(MonoBehaviour));
				}
			}
		}
		GameObject gameObject4 = GameObject.Find("ScentObjects");
		object active = null;
		// Scent objects are shown only in Defensive mode, so switching back to any other mode
		// hides them again.
		if (creature == "Defensive")
		{
			active = true;
		}
		else
		{
			active = false;
		}
		index = 0;
		for (; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", index, gameObject4.transform.childCount)); index = RuntimeServices.InvokeBinaryOperator("op_Addition", index, (object) 1))
		{
			gameObject4.transform.GetChild(RuntimeServices.UnboxInt32(index)).gameObject.active = RuntimeServices.UnboxBoolean(active);
		}
	}

	public virtual void Main()
	{
	}
}
