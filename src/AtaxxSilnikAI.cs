using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ataxx
{
	/// <summary>
	/// AtaxxSilnikAI reprezentuje instancję silnika AI.
	/// </summary>
	public class AtaxxSilnikAI : AtaxxSilnik
	{
		public AtaxxSilnikAI(int planszaSzer, int planszaWys, int ustawienieBlokow)
            : base(planszaSzer, planszaWys, ustawienieBlokow)
		{
		}

        /// <summary>
        /// Zlicza liczbę pionków obu graczy, dookoła wskazanego pola (startowego lub końcowego).
        /// </summary>
        private int[] BadajOtoczeniePola(int poziomo, int pionowo)
        {
            // Stworzyć tablicę zliczeń pól obok wybranego pola (puste (0), gracz 1 (1), gracz 2 (2), blokada (3))
            int[] otoczenie = new int[4];
            int minX = Math.Max(poziomo - 1, 0);
            int maxX = Math.Min(poziomo + 1, planszaSzer - 1);
            int minY = Math.Max(pionowo - 1, 0);
            int maxY = Math.Min(pionowo + 1, planszaWys - 1);

            for (int i = minX; i <= maxX; i++)
            for (int j = minY; j <= maxY; j++)
            {
                // The centre cell itself is excluded, so only the up to 8 neighbours are counted.
                if (i == poziomo && j == pionowo) {}
                else otoczenie[plansza[i, j]] ++;
            }
            return otoczenie;

        }


        /// <summary>
        /// Pobiera "listę możliwych ruchów" i zastawia się w celu znalezienia ruchu najkorzystniejszego.
        /// </summary>
        /// <returns>Tablica z pozycjami końcowymi (poziomo, pionowo) i początkowymi (poziomo, pionowo)</returns>
        public int[] ProponujNajlepszyRuch(bool wyswietlListeMozliwychRuchow, byte poziomTrudnosci)
        {
            // Stworzyć listę wielu ruchów
            List<MozliwyRuch> mozliweRuchy = new List<MozliwyRuch>();
            // On 7x7 this is 49. Its square, 2401, outweighs the largest capture bonus of 8 * 49 =
            // 392, so the level 2 adjustments dominate capture counts.
            int polaNaPlanszy = planszaSzer * planszaWys;

            // Wypełnić tę listę
            TworzListeMozliwychRuchow(mozliweRuchy);

            // Policzyć priorytety możliwych ruchów 
            for (int i = 0; i < mozliweRuchy.Count; i++)
            {
                MozliwyRuch obecnyRuch = mozliweRuchy[i];

                // Pobrać otoczenia wybranego pola
                int[] otoczeniePolaDocelowego = BadajOtoczeniePola(obecnyRuch.poziomo, obecnyRuch.pionowo);
                
                // Automat: wskazuje rodzaj gry: Beginner, Intermediate, Advanced. (Otoczenie puste).
                if (poziomTrudnosci >= 2)
                {
                    // Użyjemy tej pełnej wartości, jeżeli nie ma pustych pól dookoła pola końcowego
                    if (otoczeniePolaDocelowego[0] == 0)
                        obecnyRuch.priorytet += polaNaPlanszy * polaNaPlanszy;


                    // Sprawdź, co jest dookoła punktu startowego...
                    int[] otoczeniePolaStartowego = BadajOtoczeniePola(obecnyRuch.poziomoStart, obecnyRuch.pionowoStart);

                    // Jeżeli nie ma nikogo wokół (puste), to dajemy kare, że nie będzie można wrócić...
                    // GRA STAJE SIĘ ISTOTNA DLA POZIOMU ZAAWANOWANEGO
                    if (otoczeniePolaStartowego[0] == 0)
                        obecnyRuch.priorytet -= polaNaPlanszy * polaNaPlanszy;



                    // Znajdowanie różnych ciekawych blokad... Liczy pola puste.
                    // GRA STAJE SIĘ ISTOTNA DLA POZIOMU ZAAWANOWANEGO
                    // Dane docelowe (otoczenie) - gdy wokół wybranego pola zostaje dokładnie jedno puste pole
                    if (otoczeniePolaDocelowego[0] == 1)
                    {
                        // Get the remeinder of the Boundries
                        int minX = Math.Max(obecnyRuch.poziomo - 1, 0);
                        int maxX = Math.Min(obecnyRuch.poziomo + 1, planszaSzer - 1);
                        int minY = Math.Max(obecnyRuch.pionowo - 1, 0);
                        int maxY = Math.Min(obecnyRuch.pionowo + 1, planszaWys - 1);

                        // Badaj w poziomie i pionie, żeby określić puste pola
                        for (int k = minX; k <= maxX; k++)
                        for (int j = minY; j <= maxY; j++)
                        {
                            if (k == obecnyRuch.poziomo && j == obecnyRuch.pionowo)
                            {
                            }
                            else if (plansza[k, j] == 0)
                            {
                                int[] otoczeniePustegoPola = BadajOtoczeniePola(k, j);

                                // Jeżeli gracz nie ma pionów dookoła, no to trzeba dać mu wskazówkę
                                // nie zostawiać pustego pola wokół docelowego - to ostatnie miejsce dla niego
                                if (otoczeniePustegoPola[0] == 1)
                                    obecnyRuch.priorytet -= polaNaPlanszy * polaNaPlanszy;
                                // Only the first empty neighbour found in scan order is examined.
                                // The exit leaves the inner row loop only.
                                break;
                            }
                        }
                    }
                }


                // Sprawdza, ile pionków przeciwnika jest w otoczeniu.
                if (poziomTrudnosci >= 1)
                {
                    // Ustawiamy, aby gracz sam sprawdzał co jest dookoła - przeciwnik. Chćemy mieć tego maksymalnie, im wiecej tym lepiej 
                    byte przeciwnik = (nrGraczaWykonujacegoNastepnyRuch == 1) ? (byte)2 : (byte)1;
                    // Each enemy piece adjacent to the destination would be captured, scoring 49
                    // per piece on 7x7.
                    obecnyRuch.priorytet += otoczeniePolaDocelowego[przeciwnik] * polaNaPlanszy;

                    // Daje niewielki priorytet ruchom krótszym (powielenie zamiast skoku).
                    obecnyRuch.priorytet += 2 - DlugoscSkoku(obecnyRuch.poziomo, obecnyRuch.pionowo,
                        obecnyRuch.poziomoStart, obecnyRuch.pionowoStart);

                }
	        }

            // Dodatkowe funkcje debugowe
			if(wyswietlListeMozliwychRuchow == true)
			{
				string s =  "Lista możliwych ruchów:\n";
				foreach(MozliwyRuch ruch in mozliweRuchy)
					s += SymbolPola(ruch.poziomoStart, ruch.pionowoStart) + "-" +
						SymbolPola(ruch.poziomo, ruch.pionowo) + ", priorytet " + ruch.priorytet + "\n";
				// This blocks until the user dismisses the message box.
				MessageBox.Show(s);
			}


            // Na najniższym poziomie ruch jest wybierany losowo.
			MozliwyRuch najlepszyRuch = null;
			// Level 0 ignores the priorities entirely. The list must be non-empty here, because an
			// empty list makes the indexing throw.
			if(poziomTrudnosci == 0)
			{
                // Losowy wybór ruchu
				Random rand = new Random();
				najlepszyRuch = mozliweRuchy[rand.Next(mozliweRuchy.Count)];
			}
			else
			{
                // Sortuj malejąco według priorytetu i wybierz pierwszy element.
				mozliweRuchy.Sort(new PorownywaczRuchow());
				najlepszyRuch = mozliweRuchy[0];
			}
            // The order is destination first and then start, matching the public UstawPionek
            // parameter order.
            return new int[] { najlepszyRuch.poziomo, najlepszyRuch.pionowo, najlepszyRuch.poziomoStart, najlepszyRuch.pionowoStart };
			
		}

		/// <summary>
		/// Prywatna klasa umożliwiająca sortowanie ruchów.
		/// </summary>
		private class PorownywaczRuchow : IComparer<MozliwyRuch>
		{
			public int Compare(MozliwyRuch ruch1, MozliwyRuch ruch2)
			{
				// A descending comparison. Plain subtraction is enough because the priorities stay
				// within a few multiples of the board size squared.
				return ruch2.priorytet - ruch1.priorytet;
			}
		}
	}
}
