/*
 * Serializable data only: a list of atlases, each pairing a material with the texture tiles it
 * holds and their color, depth and shader settings.
 */
using System;
using UnityEngine;

public class ParticleAtlases : MonoBehaviour
{
	[Serializable]
	public class TextureItem
	{
		public string Name;
		public string ShaderName;

		public int NumTilesX;
		public int NumTilesY;
		public int Index;

		public Color Color;
		public int Depth;
	}

	[Serializable]
	public class Atlas
	{
		public Material Material;
		public TextureItem[] Textures;
	}

	public Atlas[] Atlases;
}
