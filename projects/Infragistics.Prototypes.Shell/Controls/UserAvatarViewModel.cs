using System;
using System.Windows.Media;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services.Share;

namespace Infragistics.Prototypes.Shell.Controls
{
  /// <summary>
  /// Viewmodel that encapsulates the UserInfo
  /// </summary>
  public class UserAvatarViewModel : ViewModelBase
  {
    private IUserInfo _userInfo;

    /// <summary>
    /// Creates a new instance of the <see cref="UserAvatarViewModel"/>
    /// </summary>
    public UserAvatarViewModel()
      : this(null)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="UserAvatarViewModel"/>
    /// </summary>
    /// <param name="userInfo"></param>
    public UserAvatarViewModel(IUserInfo userInfo)
    {
      _userInfo = userInfo;
    }

    /// <summary>
    /// Gets the background color for the initials of the user avatar
    /// </summary>
    public Color InitialsColor
    {
      get
      {
        if (_userInfo != null)
        {
          var colors = new[] { Color.FromArgb(255, 215, 61, 50), Color.FromArgb(255, 126, 55, 148), Color.FromArgb(255, 66, 133, 244), Color.FromArgb(255, 103, 174, 63), Color.FromArgb(255, 214, 26, 127), Color.FromArgb(255, 255, 64, 128) };

          // The same user name always maps to the same colour. Example: "ab" hashes to 97*31+98 =
          // 3105, and 3105 % 6 = 3, the fourth colour.
          var colorIndex = Math.Abs(HashCode(_userInfo.UserName))%colors.Length;

          return colors[colorIndex];
        }

        // With no signed-in user this returns transparent, so no initials background shows.
        return Colors.Transparent;
      }
    }

    /// <summary>
    /// Gets the URL that links to the user shares
    /// </summary>
    public Uri UserSharesUrl
    {
      get
      {
        if (_userInfo == null)
          return null;

        return AppConfig.ShareServerConfig.CommunityUserSharesUrl(_userInfo.UserName);
      }
    }

    /// <summary>
    /// Gets the display name of the signed in user
    /// </summary>
    public string DisplayName
    {
      get
      {
        if (_userInfo == null)
          return String.Empty;

        return _userInfo.DisplayName;
      }
    }

    /// <summary>
    /// Gets if there is a user currently signed in
    /// </summary>
    public bool IsSignedIn
    {
      get { return _userInfo != null; }
    }

    /// <summary>
    /// Gets a the current user avatar image
    /// </summary>
    public Uri ImageSource
    {
      get
      {
        if (_userInfo == null)
          return null;

        return _userInfo.AvatarUrl;
      }
    }

    private int HashCode(string str)
    {
      int len = str.Length;
      int hash = 0;

      for ( var i = 0; i < len; i++ )
      {
        var ch = str [i];
        // Computes hash*31 + ch, written as a shift. Overflow wraps silently in the default
        // unchecked context.
        hash = ((hash << 5) - hash) + ch;
      }

      return hash;
    }
  }
}
