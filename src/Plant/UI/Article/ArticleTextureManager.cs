/*
 * Collects every UITexture on this object and its children in Awake, so Textures is null until
 * Awake has run.
 */
using UnityEngine;

namespace Plant.UI.Article
{
	public class ArticleTextureManager : MonoBehaviour 
	{
		public UITexture[] Textures {get; private set;}

		#region UnityMethods

		private void Awake()
		{
			Textures = GetComponentsInChildren<UITexture>();
		}

		#endregion
	}
}
