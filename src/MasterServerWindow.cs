/*
 * Fetches the master server address as a "host:port" text over WWW and parses it into the fields
 * that subclasses read.
 */
using UnityEngine;

public class MasterServerWindow : BaseWindow
{
    public MasterServerWindow( int _w, int _h ) : base(_w, _h, true) {}

    public override void DrawWindow( bool _inputActive )
    {
        base.DrawWindow(_inputActive);
        // The request is made once, on the first draw; later draws poll it until it finishes.
        if(this.masterServerRequest == null)
        {
            this.masterServerRequest = new WWW(Constants.cURLPrefix + "/server/masterserver.txt");
        }
        // A failed request leaves the address null and the port at its default.
        if((this.masterServerRequest != null) && (this.masterServerIp == null) && this.masterServerRequest.isDone && (this.masterServerRequest.error == null))
        {
            this.masterServerIp = GamePaths.GetSplitField(':', this.masterServerRequest.text, 0);
            // A port part that is not a number makes int.Parse throw.
            this.masterServerPort = int.Parse(GamePaths.GetSplitField(':', this.masterServerRequest.text, 1));
        }
    }

    private WWW masterServerRequest;

    protected string masterServerIp;

    protected bool bPublicGame;

    protected int masterServerPort = 23466;
}
