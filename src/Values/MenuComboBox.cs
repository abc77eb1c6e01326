/*
 * Holds the selected index into Elements as an integer value. A button shows the current element;
 * clicking it opens a four-row scrollable list. Picking a different row stores its index and
 * closes the list.
 */
using UnityEngine;

namespace BattleRight.SDK.UI.Values
{
    public class MenuComboBox : MenuValue<int>
    {
        private bool _show;
        private int _backupValue;
        private Vector2 _scrollPosition;

        public string[] Elements { get; set; }

        public MenuComboBox(string name, string displayName, int defaultValue,
            string[] elements) : base(name, displayName, defaultValue)
        {
            // A default outside the array falls back to 0, e.g. a default of 5 with three elements
            // gives 0.
            if (defaultValue >= 0 && defaultValue < elements.Length)
                CurrentValue = defaultValue;
            else
                CurrentValue = 0;

            Elements = elements;
        }

        public override void Draw()
        {
            GUILayout.Label(DisplayName);

            var rect = GUILayoutUtility.GetRect(new GUIContent(DisplayName), GUI.skin.button);

            // Indexes Elements directly, so CurrentValue must be a valid index, including any
            // value loaded from config.
            if (GUI.Button(rect, Elements[CurrentValue])) _show = !_show;

            if (_show)
            {
                // The popup shows four rows and scrolls the rest, e.g. 10 items at 20 pixels give
                // 200 pixels of content in an 80 pixel view.
                var rowHeight = MenuSkin.CurrentSkin.box.CalcHeight(new GUIContent(Elements[CurrentValue]), 1);
                var listRect = new Rect(rect.x, rect.y + rowHeight, rect.width,
                    rowHeight * 4);
                GUI.Box(listRect, "", "box");

                // Holds the index from before the grid is drawn, so the code can tell when a
                // different row was picked.
                _backupValue = CurrentValue;

                var contentRect = new Rect(listRect.x, listRect.y, listRect.width, rowHeight * Elements.Length);
                _scrollPosition = GUI.BeginScrollView(listRect, _scrollPosition, contentRect, false, false,
                    GUIStyle.none, MenuSkin.CurrentSkin.verticalScrollbar);

                var picked = GUI.SelectionGrid(contentRect, _backupValue, Elements, 1,
                    MenuSkin.CurrentSkin.GetStyle("ComboBoxItem"));
                // Clicking the row that is already selected leaves the list open.
                if (picked != _backupValue)
                {
                    CurrentValue = picked;
                    _show = false;
                }

                GUI.EndScrollView();
            }
        }
    }
}
