using System;

namespace Ataxx.Przyklad
{
	/// <summary>
	/// Przykładowy program: jedna gra AI przeciw AI.
	/// Argumenty (opcjonalne): szerokość, wysokość, ustawienie blokad, poziom AI gracza 1, poziom AI gracza 2
	/// oraz na końcu słowo "lista", które pokazuje listę możliwych ruchów przed każdym ruchem.
	/// </summary>
	public static class Program
	{
		// Two AIs can leap back and forth forever, so the game stops after this many turns.
		public const int maksLiczbaRuchow = 500;

		public static void Main(string[] args)
		{
			int[] parametry = { 7, 7, 0, 2, 1 };
			bool lista = args.Length > 0 && args[args.Length - 1] == "lista";
			for (int i = 0; i < Math.Min(args.Length - (lista ? 1 : 0), parametry.Length); i++)
				parametry[i] = int.Parse(args[i]);

			AtaxxSilnikAI gra = new AtaxxSilnikAI(parametry[0], parametry[1], parametry[2]);
			for (int ruch = 0; ruch < maksLiczbaRuchow; ruch++)
			{
				// CzyKoniec adds the counts onto the array, so it gets a fresh one each time.
				int[] zliczenia = new int[4];
				int wynik = gra.CzyKoniec(zliczenia);
				if (wynik != 0)
				{
					Console.WriteLine("Puste: " + zliczenia[0] + ", gracz 1: " + zliczenia[1] + ", gracz 2: " + zliczenia[2] + ", blokady: " + zliczenia[3]);
					Console.WriteLine(wynik == 3 ? "Remis" : "Wygrywa gracz " + wynik);
					return;
				}

				byte gracz = gra.NumerGraczaWykonujacegoNastepnyRuch();
				if (!gra.CzyMozliwyRuch())
				{
					gra.Pass();
					Console.WriteLine("Gracz " + gracz + ": pas");
					continue;
				}

				int[] r = gra.ProponujNajlepszyRuch(lista, (byte)parametry[2 + gracz]);
				gra.UstawPionek(r[0], r[1], r[2], r[3]);
				Console.WriteLine("Gracz " + gracz + ": " + AtaxxSilnik.SymbolPola(r[2], r[3]) + "-" + AtaxxSilnik.SymbolPola(r[0], r[1]));
				for (int pionowo = 0; pionowo < parametry[1]; pionowo++)
				{
					string wiersz = "";
					for (int poziomo = 0; poziomo < parametry[0]; poziomo++)
						wiersz += ".XO#"[gra[poziomo, pionowo]];
					Console.WriteLine(wiersz);
				}
			}
			Console.WriteLine("Gra nierozstrzygnięta po " + maksLiczbaRuchow + " ruchach");
		}
	}
}
