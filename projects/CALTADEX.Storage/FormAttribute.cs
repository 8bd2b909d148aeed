using System;
using CALTADEX.Data;
using CALTADEX.GUI;
#if NETFX_CORE
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
#else
using System.Windows;
using System.Windows.Controls;
#endif

namespace CALTADEX.Storage
{
    public class FormAttribute : Attribute
    {
    	public Type TargetType;
    	
    	public FormAttribute(Type TargetType)
    	{
    		this.TargetType = TargetType;
    	}
    }
}
