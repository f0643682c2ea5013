/*
 * Searches the WPF visual tree through VisualTreeHelper: down for the first child of a type,
 * optionally with a given Name, down for all descendants of a type, across direct children only,
 * and up for the nearest ancestor of a type. The single search is recursive depth-first; the list
 * searches are lazy iterators.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace VideoOS.Diagnostics.Tool.MVVM.Common
{
    internal static class VisualHelper
    {
        public static T FindChild<T>(this DependencyObject parent) where T : DependencyObject
        {
            return FindChild<T>(parent, null);
        }

        /// <summary>
        /// Depth-first: a child that is not T is searched recursively before its later siblings.
        /// With no name, the first T child wins; with a name, it must be a FrameworkElement whose
        /// Name equals it, and a T child with another name is skipped without searching beneath it.
        /// Returns null for a null parent or no match.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string childName)
           where T : DependencyObject
        {
            if (parent == null)
                return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                var childType = child as T;
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Breadth-first from the parent's children outward, yielding matches in level order; the
        /// parent itself is never yielded. Matches are still enqueued, so T elements nested inside
        /// other T elements are returned too. As an iterator, the null check throws only when
        /// enumeration starts.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                throw new System.ArgumentNullException("parent");

            var queue = new Queue<DependencyObject>(new[] { parent });

            while (queue.Any())
            {
                var reference = queue.Dequeue();
                var count = VisualTreeHelper.GetChildrenCount(reference);
                for (var i = 0; i < count; ++i)
                {
                    var child = VisualTreeHelper.GetChild(reference, i);

                    var match = child as T;
                    if (match != null)
                    {
                        yield return match;
                    }

                    queue.Enqueue(child);
                }
            }
        }

        /// <summary>
        /// Yields only direct children that are T, in child-index order, without descending.
        /// </summary>
        public static IEnumerable<T> FindVisualChildrenFirstLevel<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                throw new System.ArgumentNullException("parent");

            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var match = VisualTreeHelper.GetChild(parent, i) as T;
                if (match != null)
                {
                    yield return match;
                }
            }
        }
        /// <summary>
        /// Starts at the parent, so the object itself is never returned even if it is a T; climbs
        /// recursively and returns null after passing the root.
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject dependencyObject)
            where T : DependencyObject
        {
            var current = VisualTreeHelper.GetParent(dependencyObject);

            if (current == null)
                return null;

            var ancestor = current as T;

            if (ancestor == null)
                ancestor = FindAncestor<T>(current);

            return ancestor;
        }
    }

}
