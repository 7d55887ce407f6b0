using System.Linq;
using FistNet;
using Xunit;

/// <summary>The card collection, from the program's start against the server: claim the free
/// fragment pack (K3), combine its fragments into a card (K2), browse the collection and see the new
/// card's detail (K1); then the fragment and gift rules the server keeps.</summary>
public class CardTests
{
    const string Main = "GameMain/GameMainCanvasObj";

    [Fact]
    public void The_free_fragment_pack_combines_into_a_new_card_that_the_collection_marks_until_seen()
    {
        using var server = new GameServer();
        using var game = new Game(server, "collector").NewPlayer(server, "收藏家");
        // K3: a new player's free epic pack, in the shop: the fragments of the epic card held fewest.
        game.Do("call GameMain.EnterShop");
        const string Pack = "ShopControl/PackTab/Content/UIFragmentPackForm(Clone)";
        Assert.Contains("Epic fragment pack", game.Until(Pack, "Left: 1"));
        game.Do("click " + Pack + "/BuyPackBtn");
        server.WaitFor("^gift 2 of collector: 碎片 1107 x20$");
        for (int i = 0; !game.Do("call Player.getPieceCount 1107").Split('\n').Contains("20"); i++)
        {
            Assert.True(i < 40, "the client did not count the pack's fragments");
            game.Do("wait 0.5");
        }

        // K2: the pieces screen, the piece's detail, the combine.
        game.Do("call GameMain.EnterCardPiece");
        game.Until(Main + "/UICardPieceForm(Clone)/CardShow/GroupBG/CardGroup/0", "Mountain Giant fragments");
        game.Do("click " + Main + "/UICardPieceForm(Clone)/CardShow/GroupBG/CardGroup/0/CardBtn");
        game.Until(Main + "/UIShowCardDetailForm(Clone)/m_piecePanel", "fragments: 20/20");
        game.Do("click " + Main + "/UIShowCardDetailForm(Clone)/m_piecePanel/compoundBtn");
        game.Message("Combine 20 Mountain Giant fragments", "okBtn");
        server.WaitFor("^combine collector 1107: card made$");
        game.Until(Main + "/MessagePieceResult(Clone)", "You made");
        game.Do("call ShowCardDetail.CloseCardDetail");
        game.Do("click " + Main + "/UICardPieceForm(Clone)/CardShow/close");

        // K1: the collection's pages and race bar; the new card is marked until its detail is seen.
        const string Form = Main + "/UICardManagerForm(Clone)";
        game.Do("call GameMain.EnterDeckManager");
        Assert.Contains("pageNumText \"1/2\"", game.Do("tree " + Form));
        game.Do("click " + Form + "/nextPageBtn");
        Assert.Contains("pageNumText \"2/2\"", game.Do("tree " + Form));
        game.Do("click " + Form + "/RaceFilterTrans/RaceGroove(Clone)[2]/RaceItem");
        string card = game.Do("tree " + Form + "/Cards/3");
        Assert.Contains("Mountain Giant", card);
        Assert.Contains("NewCardBg", card);
        game.Do("click " + Form + "/Cards/3/CardBtn");
        server.WaitFor("^card seen collector: 1107$");
        string detail = game.Until(Main + "/UIShowCardDetailForm(Clone)", "MainFace");
        Assert.Contains("Name \"Mountain Giant\"", detail);
        Assert.Contains("CardDataText \"Battles 0, win rate 0.00%, damage to players 0\"", detail);
        Assert.DoesNotContain("m_piecePanel", detail);
        Assert.DoesNotContain("NewCardBg", game.Do("tree " + Form + "/Cards/3"));
    }

    [Fact]
    public void Fragments_and_gifts_are_refused_when_too_few_claimed_locked_or_unknown()
    {
        using var server = new GameServer();
        // The starter collection holds the epic 1007 three times; no pieces; one free epic pack.
        using var client = new ProtocolClient(server, "rules", "规则检查者");
        int Claim(int gift)
        {
            client.Send(MsgType.C2S_领取礼包, gift);
            return client.Reply<消息_领取礼包结果>(MsgType.S2C_领取礼包结果).结果;
        }
        int Combine(int piece)
        {
            client.Send(MsgType.C2S_合成碎片, piece);
            return client.Reply<消息_合成碎片结果>(MsgType.S2C_合成碎片结果).结果;
        }
        Assert.Equal(-2, Claim(3));
        Assert.Equal(-1, Claim(9));
        Assert.Equal(0, Claim(2));
        Assert.Equal(-4, Claim(2));
        Assert.Equal(-1, Combine(9999));
        Assert.Equal(-2, Combine(101));
        Assert.Equal(-3, Combine(1007));
        Assert.Equal(0, Combine(1107));
        Assert.Equal(-5, Combine(1107));
        server.WaitFor("^combine rules 1107: refused -5$");
    }
}
