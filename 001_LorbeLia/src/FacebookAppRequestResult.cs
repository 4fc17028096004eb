/*
 * Holds a page of Facebook app requests. ParseData must run before the per-request player id and
 * request type hold values. It decodes each entry's raw data string through Protobufs into
 * AppRequestData. Until then those properties return null or the enum default.
 */
using System.Collections.Generic;
using System.Text;
using TrollsModel;

public class FacebookAppRequestResult
{
    public List<Data> data;
    public FacebookResultsPaging paging;

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.AppendLine("[");
        foreach (var item in data)
        {
            sb.AppendLine(item.ToString());
        }
        sb.AppendLine("]");
        return sb.ToString();
    }

    public void ParseData()
    {
        foreach (var item in data)
        {
            item.ParseData();
        }
    }

    // Nested Types
    public class Data
    {
        // Fields
        public string id;
        /// <summary>
        /// Raw encoded payload of the request; it is read only by ParseData.
        /// </summary>
        public string data;
        public User from;
        public User to;
        public string created_time;
        /// <summary>
        /// Set only by ParseData; stays null until a successful parse.
        /// </summary>
        private AppRequestData appRequestData;

        // Properties
        public string FromFacebookId
        {
            get
            {
                return this.from != null ? this.from.id : null;
            }
        }

        public string FromFacebookName
        {
            get
            {
                return this.from != null ? this.from.name : null;
            }
        }

        public string ToFacebookId
        {
            get
            {
                return this.to != null ? this.to.id : null;
            }
        }

        public string FromPlayerId
        {
            get
            {
                // Null until ParseData has decoded the payload.
                return this.appRequestData != null ? this.appRequestData.PlayerId : null;
            }
        }

        public AppRequestData.AppRequestType RequestType
        {
            get
            {
                // An unparsed request reports the enum's default value rather than throwing.
                return this.appRequestData != null ? this.appRequestData.Type : default(AppRequestData.AppRequestType);
            }
        }

        // Methods
        public void ParseData()
        {
            // An empty payload keeps any earlier decoded value and only logs a warning.
            if (string.IsNullOrEmpty(this.data))
            {
                Log.Warn("Facebook", "App request 'data' field is null or empty.", null);
                return;
            }
            // Overwrites the previous value, so a failed decode leaves the field null.
            this.appRequestData = Protobufs.StringToData<AppRequestData>(this.data);
            if (this.appRequestData == null)
            {
                Log.Warn("Facebook", "App request 'data' field could not be parsed: " + this.data, null);
            }
        }

        public override string ToString()
        {
            return string.Concat(new object[]
            {
                "{id:",
                this.id,
                ", RequestType:",
                this.RequestType,
                ", FromPlayerId:",
                this.FromPlayerId,
                ", FromFacebookId:",
                this.FromFacebookId,
                ", FromFacebookName:",
                this.FromFacebookName,
                ", CreatedTime:",
                this.created_time,
                "}"
            });
        }

        // Nested Types
        public class User
        {
            // Fields
            public string id;
            public string name;
        }
    }
}
