/*
 * Computes the layout of an article panel from the screen size. The background fills an area of
 * fixed height whose width follows the screen's aspect ratio. The other methods place the
 * draggable panel, texture, scroll bar and close button from that panel's size, measured from its
 * centre. The size is cached, so Update must run again after the resolution changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Plant.UI.Article
{
    public class ArticlePanel
    {
        public static float TextureRatio = 1;
        private float _activeHeight = 0;
        private float _activeWidth = 0;
        private float _aspectRatio = 0;
        private float _ratio = 0;
        private List<UIWidget> _widgets = new List<UIWidget>();

        /// <summary>
        /// Example: on a 1920x1080 screen with activeHeight 720 the aspect ratio is about 1.78 and
        /// the active width 1280.
        /// </summary>
        public ArticlePanel(float activeHeight)
        {
            _activeHeight = activeHeight;
            _aspectRatio = Screen.width / (float)Screen.height;
            _ratio = _activeHeight / Screen.height;
            _activeWidth = _activeHeight * _aspectRatio;
        }

        /// <summary>
        /// Leaves the active height at zero, so the background size stays (0, 0) even after Update.
        /// </summary>
        public ArticlePanel()
        {
        }


        /// <summary>
        /// Adds 10 units on each axis.
        /// </summary>
        public Vector2 GetDraggablePanelSize(Vector2 backgroundSize)
        {
            return backgroundSize + (Vector2.one * 10);
        }


        /// <summary>
        /// Left edge of a centred panel plus the left offset; a 500-wide panel with offset 20 gives
        /// -230.
        /// </summary>
        public float GetTexturePositionX(float draggablePanelSizeX, float offsetLeft)
        {
            return (-draggablePanelSizeX / 2f) + offsetLeft;
        }


        /// <summary>
        /// Half the height plus offsetTop; a 400-high panel with offset 10 gives 210.
        /// </summary>
        public float GetTexturePositionY(float draggablePanelSizeY, float offsetTop)
        {
            return (draggablePanelSizeY / 2f) + offsetTop;
        }


        public float GetTextureWidth(float draggablePanelSizeX)
        {
            return draggablePanelSizeX;
        }


        /// <summary>
        /// 20 units beyond half the width, at half the height.
        /// </summary>
        public Vector2 GetScrollPosition(Vector2 draggablePanelSize)
        {
            return new Vector2(draggablePanelSize.x / 2f + 20, draggablePanelSize.y / 2);
        }


        public Vector2 GetBackgroundSize(Offset offset)
        {
            return new Vector2(_activeWidth, _activeHeight);
        }


        /// <summary>
        /// Offset by (20, 30) from the corner at half width and half height.
        /// </summary>
        public Vector2 GetCloseButtonPosition(Vector2 draggablePanelSize)
        {
            return new Vector2(draggablePanelSize.x / 2f + 20, draggablePanelSize.y / 2f + 30);
        }

        public void AddWidget(UIWidget widget)
        {
            _widgets.Add(widget);
        }

        public void ConfigurePanel()
        {
        }

        /// <summary>
        /// Recomputes the constructor's values from the current screen size.
        /// </summary>
        public void Update()
        {
            _aspectRatio = Screen.width / (float)Screen.height;
            _ratio = _activeHeight / Screen.height;
            _activeWidth = _activeHeight * _aspectRatio;
        }
    }


    /// <summary>
    /// Holds four margins that cannot change after construction; the constructor takes them in the
    /// order left, top, right, bottom.
    /// </summary>
    public class Offset
    {
        private float offsetBottom = 50;
        private float offsetLeft = 50;
        private float offsetRight = 50;
        private float offsetTop = 50;

        public Offset(float offsetLeft, float offsetTop, float offsetRight, float offsetBottom)
        {
            this.offsetLeft = offsetLeft;
            this.offsetTop = offsetTop;
            this.offsetRight = offsetRight;
            this.offsetBottom = offsetBottom;
        }

        public float OffsetLeft
        {
            get { return offsetLeft; }
        }

        public float OffsetTop
        {
            get { return offsetTop; }
        }

        public float OffsetRight
        {
            get { return offsetRight; }
        }

        public float OffsetBottom
        {
            get { return offsetBottom; }
        }
    }
}
