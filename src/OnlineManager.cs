using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;

// Talks directly with the other player: a draw's bag index goes as text in a UDP datagram.
public class OnlineManager : MonoBehaviour {

	public static string newAdd = string.Empty;
	public int port;
	public string peerHost = "localhost";
	public int peerPort;
	UdpClient udpClient;

	void Start () {
		udpClient = new UdpClient(port);
	}

	void Update () {
		if(newAdd == string.Empty && udpClient.Available > 0){
			IPEndPoint sender = null;
			newAdd = Encoding.UTF8.GetString(udpClient.Receive(ref sender));
		}
	}

	public void SendAdd(int index){
		byte[] data = Encoding.UTF8.GetBytes(index.ToString());
		udpClient.Send(data, data.Length, peerHost, peerPort);
	}
}
