// Stand-in for the SmartFox client library: the requests src/ sends (Sfs2X.Requests). Each
// builds its message of the wire contract ("a" = action) shared with the server stand-in.
// Left out: every other request (room join by name, variables, buddies, public/private messages).
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public abstract class BaseRequest
    {
        internal abstract ISFSObject Message(SmartFox sfs);

        internal static SFSObject Action(string action)
        {
            SFSObject msg = new SFSObject();
            msg.PutText("a", action);
            return msg;
        }
    }

    /// <summary>Login to a zone; a null zone means the zone of the ConfigData.</summary>
    public class LoginRequest : BaseRequest
    {
        private readonly string userName;
        private readonly string password;
        private readonly string zoneName;
        private readonly ISFSObject parameters;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            this.userName = userName;
            this.password = password;
            this.zoneName = zoneName;
            this.parameters = parameters;
        }

        internal override ISFSObject Message(SmartFox sfs)
        {
            SFSObject msg = Action("login");
            msg.PutText("zone", zoneName ?? sfs.Config.Zone);
            msg.PutText("user", userName);
            msg.PutText("pass", password);
            msg.PutSFSObject("params", parameters ?? new SFSObject());
            return msg;
        }
    }

    public class LogoutRequest : BaseRequest
    {
        internal override ISFSObject Message(SmartFox sfs)
        {
            return Action("logout");
        }
    }

    /// <summary>Leave a room; a null room means the last joined one.</summary>
    public class LeaveRoomRequest : BaseRequest
    {
        private readonly Room room;

        public LeaveRoomRequest(Room room)
        {
            this.room = room;
        }

        internal override ISFSObject Message(SmartFox sfs)
        {
            Room r = room ?? sfs.LastJoinedRoom;
            SFSObject msg = Action("leave");
            msg.PutInt("room", r != null ? r.Id : -1);
            return msg;
        }
    }

    /// <summary>A command for the server's extension, at room level or, with a null room, zone level.</summary>
    public class ExtensionRequest : BaseRequest
    {
        private readonly string cmd;
        private readonly ISFSObject parameters;
        private readonly Room room;

        public ExtensionRequest(string cmd, ISFSObject parameters, Room room = null)
        {
            this.cmd = cmd;
            this.parameters = parameters;
            this.room = room;
        }

        internal override ISFSObject Message(SmartFox sfs)
        {
            SFSObject msg = Action("ext");
            msg.PutText("cmd", cmd);
            msg.PutSFSObject("params", parameters ?? new SFSObject());
            msg.PutInt("room", room != null ? room.Id : -1);
            return msg;
        }
    }
}
