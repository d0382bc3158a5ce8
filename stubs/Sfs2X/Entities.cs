// Stand-in for the SmartFox client library: rooms, users, the user list and user variables
// (Sfs2X.Entities, Sfs2X.Entities.Variables), built from what the server stand-in sends.
// Left out: room lists, room variables, buddy lists, user privileges and per-room user lists.
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public class Room
    {
        internal Room(int id, string name, bool isGame)
        {
            Id = id;
            Name = name;
            IsGame = isGame;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public bool IsGame { get; private set; }
    }

    public abstract class User
    {
        protected User(int id, string name, bool isItMe)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public int Id { get; private set; }
        public string Name { get; internal set; }
        public bool IsItMe { get; private set; }
    }

    /// <summary>A user with the variables the server has set on it; later updates add to them.</summary>
    public class SFSUser : User
    {
        private readonly List<UserVariable> variables = new List<UserVariable>();

        internal SFSUser(int id, string name, bool isItMe = false) : base(id, name, isItMe)
        {
        }

        public List<UserVariable> GetVariables()
        {
            return new List<UserVariable>(variables);
        }

        internal void SetVariable(UserVariable v)
        {
            variables.RemoveAll(x => x.Name == v.Name);
            variables.Add(v);
        }
    }

    /// <summary>The users this client has been told of: itself and the users of its rooms.</summary>
    public class UserManager
    {
        private readonly Dictionary<int, SFSUser> users = new Dictionary<int, SFSUser>();

        public User GetUserById(int id)
        {
            return Get(id);
        }

        internal SFSUser Get(int id)
        {
            SFSUser u;
            return users.TryGetValue(id, out u) ? u : null;
        }

        internal void Add(SFSUser u)
        {
            users[u.Id] = u;
        }

        internal void Clear()
        {
            users.Clear();
        }
    }
}

namespace Sfs2X.Entities.Variables
{
    public class UserVariable
    {
        private readonly object value;

        internal UserVariable(string name, object value)
        {
            Name = name;
            this.value = value;
        }

        public string Name { get; private set; }

        /// <summary>The value of a string variable; another type throws InvalidCastException.</summary>
        public string GetStringValue()
        {
            return (string)value;
        }
    }
}
