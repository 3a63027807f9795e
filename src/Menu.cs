using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RagPong
{
    /// <summary>
    /// A list of named items, each drawn at its own position in one font. Items keep the order
    /// they are added in, the first one starts selected, and the selected one is drawn in its own
    /// colour.
    /// </summary>
    class Menu
    {
        private Color itemColor;
        private Color selectedColor;
        private SpriteFont font;
        private List<string> names = new List<string>();
        private List<Vector2> positions = new List<Vector2>();
        private int selected = 0;

        public Menu(Color itemColor, Color selectedColor, SpriteFont font)
        {
            this.itemColor = itemColor;
            this.selectedColor = selectedColor;
            this.font = font;
        }

        public void addMenuItem(string name, Vector2 position)
        {
            names.Add(name);
            positions.Add(position);
        }

        /// <summary>
        /// Past the last item the selection wraps round to the first.
        /// </summary>
        public void selectNext()
        {
            selected = (selected + 1) % names.Count;
        }

        /// <summary>
        /// Before the first item the selection wraps round to the last.
        /// </summary>
        public void selectPrev()
        {
            selected = (selected + names.Count - 1) % names.Count;
        }

        public string getSelectedName()
        {
            return names[selected];
        }

        /// <summary>
        /// Game1 reads the keys and calls selectNext and selectPrev, so there is nothing to do
        /// here each frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Opens and closes its own batch, as Game1 calls it outside any Begin/End.
        /// </summary>
        public void Draw(SpriteBatch sB)
        {
            sB.Begin();
            for (int i = 0; i < names.Count; i++)
            {
                if (i == selected)
                    sB.DrawString(font, names[i], positions[i], selectedColor);
                else
                    sB.DrawString(font, names[i], positions[i], itemColor);
            }
            sB.End();
        }
    }
}
