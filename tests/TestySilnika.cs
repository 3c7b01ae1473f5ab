/*
 * Checks the base engine: corner and block layouts, reading fields, move legality and captures,
 * passing, and end-of-game scoring. Graj plays moves written as text, and Plansza renders the
 * board as digit rows (0 empty, 1 and 2 players, 3 block), so whole positions compare as one
 * string.
 */
using System;
using System.Linq;
using Xunit;

namespace Ataxx.Testy
{
	public class TestySilnika
	{
		/// <summary>
		/// Rozgrywa ruchy zapisane jako "A1-B2" (pole startowe-pole końcowe); "pas" wywołuje Pass().
		/// </summary>
		internal static void Graj(AtaxxSilnik gra, params string[] ruchy)
		{
			// Only one-character columns and rows fit: characters 3 and 4 are the target and 0 and
			// 1 the source, passed to UstawPionek target first, and a rejected move fails the
			// test.
			foreach (string ruch in ruchy)
			{
				if (ruch == "pas")
					gra.Pass();
				else
					Assert.NotEqual(0, gra.UstawPionek(ruch[3] - 'A', ruch[4] - '1', ruch[0] - 'A', ruch[1] - '1'));
			}
		}

		/// <summary>
		/// Rows go top to bottom with row 0 first, each cell written as its digit.
		/// </summary>
		static string Plansza(AtaxxSilnik gra)
		{
			string s = "";
			for (int pionowo = 0; pionowo < gra.planszaWys; pionowo++)
			{
				for (int poziomo = 0; poziomo < gra.planszaSzer; poziomo++)
					s += gra[poziomo, pionowo];
				s += "\n";
			}
			return s;
		}

		[Theory]
		[InlineData(0, 0)]
		[InlineData(2, 13)]
		[InlineData(3, 13)]
		[InlineData(4, 16)]
		[InlineData(5, 6)]
		[InlineData(6, 8)]
		[InlineData(7, 24)]
		[InlineData(8, 12)]
		[InlineData(9, 4)]
		[InlineData(10, 8)]
		[InlineData(11, 9)]
		[InlineData(12, 22)]
		public void NowaGra_StawiaPionkiWNarozachIBlokady(int ustawienieBlokow, int liczbaBlokad)
		{
			AtaxxSilnik gra = new AtaxxSilnik(8, 6, ustawienieBlokow);
			// Player 1 starts in the top-left and bottom-right corners, player 2 in the other two.
			Assert.Equal(new[] { 1, 1, 2, 2 }, new int[] { gra[0, 0], gra[7, 5], gra[0, 5], gra[7, 0] });
			Assert.Equal(liczbaBlokad, Plansza(gra).Split('3').Length - 1);
			// Layout 2, for example, leaves 48 - 4 - 13 = 31 empty fields.
			Assert.Equal(8 * 6 - 4 - liczbaBlokad, Plansza(gra).Split('0').Length - 1);
		}

		[Fact]
		public void NowaGra_UstawienieLosoweToJednoZUstawien2Do12()
		{
			// Layouts 2 to 12 are built once, and layout 1 must reproduce one of them on every
			// try.
			string[] ustawienia = Enumerable.Range(2, 11).Select(u => Plansza(new AtaxxSilnik(7, 7, u))).ToArray();
			// Na .NET Framework new Random() bierze ziarno z zegara, więc losowania dzieli milisekunda.
			for (int i = 0; i < 200; i++)
			{
				Assert.Contains(Plansza(new AtaxxSilnikAI(7, 7, 1)), ustawienia);
				System.Threading.Thread.Sleep(1);
			}
		}

		[Fact]
		public void StanPola_PodajeZawartoscIRzucaPozaPlansza()
		{
			AtaxxSilnik gra = new AtaxxSilnik(8, 6, 5);
			Assert.Equal(new byte[] { 1, 2, 0, 3 }, new[] { gra.StanPola(0, 0), gra.StanPola(7, 0), gra.StanPola(1, 0), gra.StanPola(4, 5) });
			Assert.Equal(new byte[] { 1, 2, 0, 3 }, new[] { gra[0, 0], gra[7, 0], gra[1, 0], gra[4, 5] });
			// Each point lies one step past a different edge.
			foreach (int[] pole in new[] { new[] { -1, 0 }, new[] { 8, 0 }, new[] { 0, -1 }, new[] { 0, 6 } })
			{
				Assert.Equal("Nieprawidłowe współrzędne pola", Assert.Throws<Exception>(() => gra.StanPola(pole[0], pole[1])).Message);
				Assert.Throws<Exception>(() => gra[pole[0], pole[1]]);
			}
		}

		[Fact]
		public void NumerGracza_ZmieniaSiePoRuchuIPasie()
		{
			AtaxxSilnik gra = new AtaxxSilnik(7, 7, 0);
			Assert.Equal(1, gra.NumerGraczaWykonujacegoNastepnyRuch());
			Graj(gra, "A1-B2");
			Assert.Equal(2, gra.NumerGraczaWykonujacegoNastepnyRuch());
			// Player 2 trying to move player 1's piece from A1 gets 0 and keeps the turn.
			Assert.Equal(0, gra.UstawPionek(1, 2, 0, 0));
			Assert.Equal(2, gra.NumerGraczaWykonujacegoNastepnyRuch());
			gra.Pass();
			Assert.Equal(1, gra.NumerGraczaWykonujacegoNastepnyRuch());
		}

		[Fact]
		public void SymbolPola_PodajeLitereICyfreAlboWspolrzedne()
		{
			// Columns map to A to Z up to index 25 and rows to 1 to 9 up to index 8; anything past
			// that falls back to parenthesised coordinates.
			Assert.Equal(new[] { "A1", "C2", "Z9", "(26,0)", "(0,9)" }, new[] { AtaxxSilnik.SymbolPola(0, 0),
				AtaxxSilnik.SymbolPola(2, 1), AtaxxSilnik.SymbolPola(25, 8), AtaxxSilnik.SymbolPola(26, 0), AtaxxSilnik.SymbolPola(0, 9) });
		}

		[Fact]
		public void UstawPionek_KlonujeSkaczeIPrzejmujeTylkoPionkiObokCelu()
		{
			AtaxxSilnik gra = new AtaxxSilnik(5, 5, 0);
			// The result is 1 for a clone and 2 for a jump, as the E5-D3 jump below shows by
			// returning 2 with nothing beside D3 to capture.
			Assert.Equal(1, gra.UstawPionek(0, 1, 0, 0));
			// Skok z A5 na B3 przejmuje A2; A1 (dwa pola dalej) zostaje.
			Assert.Equal(2, gra.UstawPionek(1, 2, 0, 4));
			Assert.Equal(2, gra.UstawPionek(3, 2, 4, 4));
			// Skok z A2 na C2 przejmuje D3 obok celu, ale nie A1 obok startu.
			Assert.Equal(2, gra.UstawPionek(2, 1, 0, 1));
			// A1 is player 1's only piece left, and the jumps have vacated A2, A5 and E5.
			Assert.Equal("10002\n00200\n02020\n00000\n00000\n", Plansza(gra));
		}

		[Fact]
		public void UstawPionek_OdrzuconyRuchNieZmieniaPlanszyAniKolejki()
		{
			AtaxxSilnik gra = new AtaxxSilnik(5, 5, 9);
			// The pass returns the turn to player 1, who then tries the five rejected moves below.
			Graj(gra, "A1-B1", "pas");
			string przed = Plansza(gra);
			// Pionek przeciwnika, pole zajęte, blokada, odległość 0, odległość 3.
			foreach (int[] r in new[] { new[] { 3, 0, 4, 0 }, new[] { 1, 0, 0, 0 }, new[] { 1, 1, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 3, 0, 0, 0 } })
			{
				Assert.Equal(0, gra.UstawPionek(r[0], r[1], r[2], r[3]));
				Assert.Equal(przed, Plansza(gra));
				Assert.Equal(1, gra.NumerGraczaWykonujacegoNastepnyRuch());
			}
			// A field outside the board throws instead of returning 0.
			Assert.Equal("Nieprawidłowe współrzędne pola", Assert.Throws<Exception>(() => gra.UstawPionek(5, 0, 4, 0)).Message);
			Assert.Throws<Exception>(() => gra.UstawPionek(0, -1, 0, 0));
		}

		[Fact]
		public void CzyMozliwyRuch_FalszGdyGraczJestZablokowany()
		{
			AtaxxSilnik gra = new AtaxxSilnik(2, 6, 10);
			Assert.True(gra.CzyMozliwyRuch());
			// Pionek gracza 1 na A6 jest odcięty blokadami, a A3 przejmuje gracz 2.
			Graj(gra, "A1-A3", "B1-B3");
			// A stuck player does not end the game: the matching CzyKoniec case still returns 0.
			Assert.False(gra.CzyMozliwyRuch());
		}

		[Fact]
		public void Pass_OddajeRuchDrugiemuGraczowi()
		{
			AtaxxSilnik gra = new AtaxxSilnik(7, 7, 0);
			gra.Pass();
			Assert.Equal(0, gra.UstawPionek(1, 1, 0, 0));
			// After the pass, player 2 clones from its corner A7 to B6.
			Assert.Equal(1, gra.UstawPionek(1, 5, 0, 6));
		}

		/// <summary>
		/// In the 3 by 3 case after A1-B2, player 2 has no pieces left, so player 1 wins with four
		/// fields still empty; the last case is a 3-3 draw on a full board.
		/// </summary>
		[Theory]
		[InlineData(7, 7, 0, new string[0], 0, new[] { 45, 2, 2, 0 })]
		[InlineData(3, 4, 2, new[] { "A1-B1" }, 1, new[] { 0, 4, 1, 7 })]
		[InlineData(2, 6, 10, new[] { "A1-A3", "B1-B3" }, 0, new[] { 2, 1, 3, 6 })]
		[InlineData(3, 3, 0, new[] { "A1-B2" }, 1, new[] { 4, 5, 0, 0 })]
		[InlineData(3, 3, 5, new[] { "A1-A2", "C1-C2" }, 3, new[] { 0, 3, 3, 3 })]
		public void CzyKoniec_RozstrzygaIZliczaPola(int szer, int wys, int ustawienieBlokow, string[] ruchy, int wynik, int[] zliczenia)
		{
			// CzyKoniec returns 0 while play goes on, the winner's number, or 3 for a draw, and
			// fills the empty, player 1, player 2 and block counts.
			AtaxxSilnik gra = new AtaxxSilnik(szer, wys, ustawienieBlokow);
			Graj(gra, ruchy);
			byte gracz = gra.NumerGraczaWykonujacegoNastepnyRuch();
			int[] wyliczone = new int[4];
			Assert.Equal(wynik, gra.CzyKoniec(wyliczone));
			Assert.Equal(zliczenia, wyliczone);
			Assert.Equal(gracz, gra.NumerGraczaWykonujacegoNastepnyRuch());
		}
	}
}
