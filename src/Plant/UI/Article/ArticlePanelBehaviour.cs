/*
 * Switches between two sets of article texts, AboutUs and another, at three font sizes (Normal,
 * Big, Huge), keeping exactly one text object active. The font buttons step FontSize and then
 * reload the current ArticleType, so ArticleType must be set before they are pressed.
 * LoadArticleLabel always clears all six texts first and finishes by resetting the scroll. Layout
 * sizes come from an ArticlePanel built from the UIRoot height in Awake.
 */
using UnityEngine;

using Plant.UI.Article;
using PointCloud;



namespace Plant.UI.Article
{
	public class ArticlePanelBehaviour : MonoBehaviour 
	{
		public UIRoot root;
		public UISprite background;
		public Vector2 backGroundOffset = new Vector2(50, 50);
		public UIPanel draggablePanel;
		public UIDraggablePanel uiDraggablePanel;
		public ArticleTextureManager textureManager;
		public Vector2 textureOffset;
		public UIScrollBar scrollBar;
		
		public GameObject textUS1;
		public GameObject textUS2;
		public GameObject textUS3;

		public GameObject textP1;
		public GameObject textP2;
		public GameObject textP3;


		public GUIValve valve;
		
		#region private 
		
		private ArticlePanel _articlePanel;
		private Offset _backgroundOffset;

		#endregion
	
		
		#region public
		
		public static float TextureRatio;
		public ArticleType ArticleType {get; set;}
		
		#endregion
	
		#region UnityMethods

		/// <summary>
		/// Builds the layout helper from the root's active height and the background offset, and
		/// starts at the Normal font size before any article is loaded.
		/// </summary>
		private void Awake()
		{
			_articlePanel = new ArticlePanel(root.activeHeight);
			_backgroundOffset = new Offset(background.transform.localPosition.x, 
			                               Mathf.Abs(background.transform.localPosition.y), backGroundOffset.x, backGroundOffset.y);
			FontSize = FontSize.Normal;
			draggablePanel.GetComponent<UIDraggablePanel>().ResetPosition();
		}

		public void ResetScrollPosition()
		{
			uiDraggablePanel.ResetPosition();
		}

		/// <summary>
		/// Resets the valve timers every frame while this panel is active.
		/// </summary>
		private void Update()
		{
			valve.ResetTimers();
		}
		
		#endregion
		
		#region private methods
		
		/// <summary>
		/// Stacks the textures in child order: each starts at the previous one's y plus its scale.
		/// For example, with a y offset of 10, width 200 and ratio 1.5, the first texture sits at y
		/// 10 with height 300, and the next at 310 + 10 = 320.
		/// </summary>
		private void UpdateTexturesLocalPositions(Vector2 draggablePanelSize, Vector2 backgroundSize)
		{	
			background.transform.localScale = backgroundSize;
			draggablePanel.clipRange = new Vector4(draggablePanel.clipRange.x, draggablePanel.clipRange.y, 
			                                       draggablePanelSize.x,draggablePanelSize.y);
			
			float previuosTextureBottomPosition = 0f;
			foreach(var t in textureManager.Textures)
			{
				t.transform.localPosition = new Vector3(_articlePanel.GetTexturePositionX(draggablePanelSize.x, textureOffset.x), 
				                                        previuosTextureBottomPosition + _articlePanel.GetTexturePositionY(draggablePanelSize.y,textureOffset.y), t.transform.localPosition.z);
				var width = _articlePanel.GetTextureWidth(draggablePanelSize.x);
				var height = width*ArticlePanel.TextureRatio;
				t.transform.localScale = new Vector3(width,height, t.transform.localScale.z);
				previuosTextureBottomPosition = t.transform.localPosition.y + t.transform.localScale.y;
			}
		}

		#endregion


		private FontSize FontSize{get; set;}		

		/// <summary>
		/// Huge is the upper bound; the scroll bar returns to the top before the text is swapped.
		/// </summary>
		void OnIncreaseFontSizeButton()
		{
			if(FontSize != FontSize.Huge)
			{
				// Moves to the next enum value; the switch in LoadArticleLabel shows a text only
				// for Normal, Big and Huge.
				FontSize++;
				scrollBar.scrollValue = 0;
				
				LoadArticleLabel(ArticleType);
			}
		}
		
		void OnDecreaseFontSizeButton()
		{
			// Normal is the lower bound, so decreasing stops there.
			if(FontSize != FontSize.Normal)
			{
				FontSize--;
				scrollBar.scrollValue = 0;
				
				LoadArticleLabel(ArticleType);
			}
		}
		
		
		
		
		
		public void CloseArticleLabel ()
		{
			NGUITools.SetActive(textUS1.gameObject, false);
			NGUITools.SetActive(textUS2.gameObject, false);
			NGUITools.SetActive(textUS3.gameObject, false);

			NGUITools.SetActive(textP1.gameObject, false);
			NGUITools.SetActive(textP2.gameObject, false);
			NGUITools.SetActive(textP3.gameObject, false);
		}
		
		/// <summary>
		/// Turns off all six texts, then turns on the one matching the type and current font size.
		/// A FontSize with no case leaves every text hidden.
		/// </summary>
		public void LoadArticleLabel(ArticleType articleType)
		{
			
			CloseArticleLabel();
			
			if (articleType == ArticleType.AboutUs)
			{
				{
					switch (FontSize)
					{
					case FontSize.Normal:
					{
						NGUITools.SetActive(textUS1.gameObject, true);
						break;
					}
					case FontSize.Big:
					{
						NGUITools.SetActive(textUS2.gameObject, true);
						break;
					}
					case FontSize.Huge:
					{
						NGUITools.SetActive(textUS3.gameObject, true);
						break;
					}
					}
				}
			}
			else
			{
				{
					switch (FontSize)
					{
					case FontSize.Normal:
					{
						NGUITools.SetActive(textP1.gameObject, true);
						break;
					}
					case FontSize.Big:
					{
						NGUITools.SetActive(textP2.gameObject, true);
						break;
					}
					case FontSize.Huge:
					{
						NGUITools.SetActive(textP3.gameObject, true);
						break;
					}
					}
				}
			}
			// Stored so that later font size changes reload this same article.
			this.ArticleType = articleType;
			
			ResetScrollPosition();
		}
		void InternalLoadArticle(string name)
		{
			
		}
		public void LoadArticle(ArticleType articleType)
		{
			this.ArticleType = articleType;
		}
	}
}
