using System;
using System.Windows;
using CALTADEX.GUI;
using Xunit;

public class DependencyObjectHelperTests
{
    public class Field : DependencyObject
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(Field));
    }

    public class DateField : Field
    {
    }

    // ValidateAll pushes an element's binding only for the properties owned by its type (a date editor derives from
    // the text box that declares Text): the owner's public field must be found, so the typed date reaches its source.
    [Fact]
    public void PropertyIsOwnedByTheTypesDerivedFromItsOwnerOnly()
    {
        Assert.True(Field.TextProperty.IsOwnedByType(typeof(DateField)));
        Assert.False(Field.TextProperty.IsOwnedByType(typeof(DependencyObject)));
    }
}
