/*
 * A UDP socket on port 47602 plays the other player while the table listens on 47601. An index
 * received on seat 1's turn draws that bag tile, 2-3, for seat 1 and passes the turn. A local
 * click sends its drawn index, which picks one of the two tiles left.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

public class OnlineTests {

	[Fact]
	public void DrawsAreSentAndTheOthersAreApplied() {
		using UdpClient peer = new UdpClient(47602);
		peer.Client.ReceiveTimeout = 5000;
		Table.Build("--online", "47601", "47602", "--turn", "1", "--bag", "2-3 4-4 5-6", "6-6", "0-1", "1-2");

		byte[] index = Encoding.UTF8.GetBytes("0");
		peer.Send(index, index.Length, "localhost", 47601);
		Host.RunFrame(0.1f);
		Assert.Equal("turn 0, bag 2, racks 0-1 | 1-2 2-3, pile shown", Table.Status());
		Assert.Equal(0, peer.Available);

		Table.pile.SendMessage("OnMouseDown", null);
		IPEndPoint sender = null;
		int drawn = int.Parse(Encoding.UTF8.GetString(peer.Receive(ref sender)));
		Assert.Equal("turn 1, bag 1, racks 0-1 " + new[] { "4-4", "5-6" }[drawn] + " | 1-2 2-3, pile shown", Table.Status());
	}
}
