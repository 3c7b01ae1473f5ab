/*
 * Exercises the AI engine's move suggestions and the example program. A suggestion is target
 * column, target row, source column, source row, the order UstawPionek takes, so it can be played
 * back directly. A timer closes the move-list message box, and console output is redirected to
 * check how a game ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Ataxx.Testy
{
	public class TestySI
	{
		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void ProponujNajlepszyRuch_PodajeDozwolonyRuch(byte poziomTrudnosci)
		{
			AtaxxSilnikAI gra = new AtaxxSilnikAI(7, 7, 2);
			// Passing first makes player 2 the one asking for a suggestion.
			gra.Pass();
			int[] ruch = gra.ProponujNajlepszyRuch(false, poziomTrudnosci);
			Assert.True(gra.UstawPionek(ruch[0], ruch[1], ruch[2], ruch[3]) > 0);
		}

		[Fact]
		public void Poziom1_WybieraNajwiecejPrzejecIKlonZamiastSkoku()
		{
			AtaxxSilnikAI gra = new AtaxxSilnikAI(5, 5, 0);
			// B2 (klon) i A3 (skok) przejmują po dwa pionki, B1 tylko jeden.
			TestySilnika.Graj(gra, "A1-A2", "A5-B3");
			// {1,1,0,0} is the clone A1-B2.
			Assert.Equal(new[] { 1, 1, 0, 0 }, gra.ProponujNajlepszyRuch(false, 1));
		}

		[Fact]
		public void Poziom2_WolaPoleBezPustychSasiadow()
		{
			AtaxxSilnikAI gra = new AtaxxSilnikAI(5, 5, 9);
			TestySilnika.Graj(gra, "A1-A2", "A5-A3", "A1-C3", "A2-B1");
			Assert.Equal(new[] { 1, 2, 2, 2 }, gra.ProponujNajlepszyRuch(false, 1));
			// The same position gives level 1 the clone C3-B3 and level 2 the jump C3-A1.
			Assert.Equal(new[] { 0, 0, 2, 2 }, gra.ProponujNajlepszyRuch(false, 2));
		}

		[Fact]
		public void ProponujNajlepszyRuch_PokazujeListeRuchowAzDoZamkniecia()
		{
			AtaxxSilnikAI gra = new AtaxxSilnikAI(7, 7, 0);
			string tresc = null;
			Timer zegar = new Timer { Interval = 100 };
			// The list appears in a modal box, so the suggestion call blocks until this tick reads
			// the text and closes every open form.
			zegar.Tick += (s, e) =>
			{
				// OpenForms is copied first because closing a form removes it from that
				// collection.
				foreach (Form okno in Application.OpenForms.Cast<Form>().ToList())
				{
					// Mono keeps the message box text in a private field of its form.
					tresc = okno.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
						.Select(f => f.GetValue(okno) as string).FirstOrDefault(t => t != null && t.StartsWith("Lista"));
					okno.Close();
				}
			};
			zegar.Start();
			int[] ruch = gra.ProponujNajlepszyRuch(true, 1);
			zegar.Stop();
			// Two corners with 8 moves each make 16 lines, and the header starting with Lista is
			// the seventeenth.
			string[] wiersze = tresc.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			// Po 3 klony i 5 skoków z każdego z dwóch narożników.
			Assert.Equal(17, wiersze.Length);
			Assert.Contains("A1-B2, priorytet 1", wiersze);
			Assert.Contains("A1-C3, priorytet 0", wiersze);
			// UstawPionek returns 1 for a clone and 2 for a jump, so the suggested move here is a
			// clone.
			Assert.Equal(1, gra.UstawPionek(ruch[0], ruch[1], ruch[2], ruch[3]));
		}

		[Theory]
		[InlineData("7 7 2 2 1", "Puste: 0, gracz 1: 15, gracz 2: 21, blokady: 13\nWygrywa gracz 2\n")]
		[InlineData("7 7 7 2 1", "Gra nierozstrzygnięta po 500 ruchach\n")]
		public void Przyklad_RozgrywaGreDoKonca(string argumenty, string koniec)
		{
			StringWriter wyjscie = new StringWriter();
			TextWriter konsola = Console.Out;
			Console.SetOut(wyjscie);
			try
			{
				Ataxx.Przyklad.Program.Main(argumenty.Split(' '));
			}
			finally
			{
				Console.SetOut(konsola);
			}
			Assert.StartsWith("Gracz 1: ", wyjscie.ToString());
			// Carriage returns are stripped so the expected endings also match Windows line
			// breaks.
			Assert.EndsWith(koniec, wyjscie.ToString().Replace("\r", ""));
		}
	}
}
