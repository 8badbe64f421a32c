/*
 * Defines a category tree that displays a model tree with its checked categories, reports the
 * current checks, and raises selection and check events.
 */
using System;
using Dorbefen.FlexProfiles.AdmX.Model;

namespace Dorbefen.FlexProfiles.AdmX.Controls
{
    public interface ICategoryTreeEx
    {
        void Display(Tree tree, CheckedCategories categories);
        CheckedCategories CheckedCategories { get; }

        event EventHandler CategorySelected;
        event EventHandler CategoryChecked;
    }

    /// <summary>
    /// Partial is the third state beside checked and unchecked.
    /// </summary>
    internal enum CheckedType
    {
        Unchecked,
        Checked,
        Partial
    }
}
