// Stand-in for the XNA Framework 3.1: Gamer and the signed-in gamers; nobody signs in, as sign-in is not rebuilt.
namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        static SignedInGamerCollection _signedInGamers = new SignedInGamerCollection();

        /// <summary>
        /// The gamers signed in on this machine: always none here.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return _signedInGamers; }
        }
    }

    public class SignedInGamer : Gamer
    {
        bool _isSignedInToLive;
        GamerPrivileges _privileges;

        internal SignedInGamer(bool isSignedInToLive, bool allowPurchaseContent)
        {
            _isSignedInToLive = isSignedInToLive;
            _privileges = new GamerPrivileges(allowPurchaseContent);
        }

        public bool IsSignedInToLive
        {
            get { return _isSignedInToLive; }
        }

        public GamerPrivileges Privileges
        {
            get { return _privileges; }
        }
    }

    public class GamerPrivileges
    {
        bool _allowPurchaseContent;

        internal GamerPrivileges(bool allowPurchaseContent)
        {
            _allowPurchaseContent = allowPurchaseContent;
        }

        public bool AllowPurchaseContent
        {
            get { return _allowPurchaseContent; }
        }
    }

    public class SignedInGamerCollection
    {
        // One slot a player; every slot stays empty.
        SignedInGamer[] _gamers = new SignedInGamer[4];

        internal SignedInGamerCollection()
        {
        }

        /// <summary>
        /// The gamer signed in on that player's pad, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return _gamers[(int)index]; }
        }
    }
}
