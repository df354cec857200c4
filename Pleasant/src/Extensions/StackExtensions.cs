/*
 * Pushes a sequence's items onto a stack in order, so the last item ends up on top.
 */
using System.Collections.Generic;

namespace Pleasant.Extensions
{
    public static class StackExtensions
    {
        public static void PushRange<T>(this Stack<T> stack, IEnumerable<T> toAdd)
        {
            foreach(var item in toAdd)
                stack.Push(item);
        }
    }
}
