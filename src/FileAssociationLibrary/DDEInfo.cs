/*
 * Holds the message, application and topic strings of a DDE exchange; its text form is the message
 * alone.
 */
namespace FileAssociationLibrary
{
    public class DDEInfo
    {
        public DDEInfo(string Message, string Application, string Topic)
        {
            this.Message = Message;
            this.Application = Application;
            this.Topic = Topic;
        }

        public string Message { get; set; }

        public string Application { get; set; }

        public string Topic { get; set; }

        public override string ToString() => Message;
    }
}
