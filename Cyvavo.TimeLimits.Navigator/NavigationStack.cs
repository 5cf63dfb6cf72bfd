/*
 * Keeps pages in a fixed ring of 30 slots. Pushing past the last slot wraps to slot zero and
 * overwrites whatever page is there, returning it. Pop walks backward and wraps the same way,
 * while count tracks the occupied slots.
 */
using System;

namespace Cyvavo.TimeLimits.Navigator
{
    internal class NavigationStack
    {
        private Page[] items;
        private int currentItemIndex;

        private int count;

        public NavigationStack()
        {
            this.items = new Page[30];
            this.count = 0;
            this.currentItemIndex = 0;
        }

        public int Count
        {
            get { return this.count; }
        }

        public Page Push(Page item)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }

            // At index 29 the next push wraps to 0; otherwise it advances, so the first push lands
            // in slot 1.
            if (this.currentItemIndex == this.items.GetLength(0) - 1)
            {
                this.currentItemIndex = 0;
            }
            else
            {
                this.currentItemIndex++;
            }

            Page previous = this.items[this.currentItemIndex];
            this.items[this.currentItemIndex] = item;

            // Only a free slot raises count, so overwriting keeps count at most 30.
            if (previous == null)
            {
                this.count++;
            }

            return previous;
        }

        public Page Peek()
        {
            return this.items[this.currentItemIndex];
        }

        public Page Pop()
        {
            Page current = this.items[this.currentItemIndex];
            // An empty current slot means there is nothing left to pop.
            if (current == null)
            {
                throw new ApplicationException();
            }

            this.items[this.currentItemIndex] = null;

            if (this.currentItemIndex == 0)
            {
                this.currentItemIndex = this.items.GetLength(0) - 1;
            }
            else
            {
                this.currentItemIndex--;
            }

            this.count--;

            return current;
        }

        /// <summary>
        /// Pops at least once, then stops when the predicate accepts the new top and returns it;
        /// the predicate can receive null once an empty slot is reached.
        /// </summary>
        public Page PopUntil(Predicate<Page> predicate)
        {
            do
            {
                this.Pop();
            } while (!predicate(this.Peek()));

            return this.Peek();
        }
    }
}
