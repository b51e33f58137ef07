// ------------------------------------------
// ExitGames.Client.Photon.Chat
// ------------------------------------------

namespace ExitGames.Client.Photon.Chat
{

    /// <summary>
    /// Options for authentication modes. This is a swtich. Not a set of flags.
    /// </summary>
    /// <remarks>Really, you don't have to set any AuthenticationType, since it's a server setting to really allow it. There are some defaults, which do not need this setting.</remarks>
    public enum CustomAuthenticationType : byte
    {
        /// <summary>Use a custom authentification service.</summary>
        Custom = 0,

        /// <summary>Authenticates users by their Steam Account. Set auth values accordingly!</summary>
        Steam = 1,

        /// <summary>Authenticates users by their Facebook Account. Set auth values accordingly!</summary>
        Facebook = 2,

        /// <summary>Disables custom authentication. Same as not providing any AuthenticationValues for connect (more precisely for OpAuthenticate).</summary>
        None = byte.MaxValue
    }


}
