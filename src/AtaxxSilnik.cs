using System;
using System.Collections.Generic;

namespace Ataxx
{
	/// <summary>
	/// Silnik gry w Ataxx, łącznie z algorytmem sztucznej inteligencji.
	/// </summary>
	public class AtaxxSilnik
	{
        // Constant -- these can be used as public members
        public const int iloscUstawienBlokow = 13;

        // Public Instance Variables
		public int planszaSzer = 7;
		/// <summary>
		/// The board is indexed [column, row]; every loop and lookup below uses the horizontal
		/// index first.
		/// </summary>
		public int planszaWys = 7;
            
        // Protected Instance Variables
		protected byte[,] plansza = null;
		/// <summary>
		/// Holds 1 or 2. It is flipped only by a successful real move or by Pass(), never by a
		/// rejected or test move.
		/// </summary>
		protected byte nrGraczaWykonujacegoNastepnyRuch = 1;


		/// <summary>
		/// Konstruktor klasy. Od razu inicjuje plansze. 
		/// Ustawia pionki na pozycjach startowych.
		/// </summary>
		/// <param name="planszaSzer">Szerokość planszy (ilość pól)</param>
		/// <param name="planszaWys">Wysokość planszy (ilość pól)</param>
        /// <param name="ustawienieBlokow">Jeden ze stałych symboli określających blokady</param>
        public AtaxxSilnik(int planszaSzer, int planszaWys, int ustawienieBlokow)
		{
			// Set the Width and Height
			this.planszaSzer = planszaSzer;
			this.planszaWys = planszaWys;

			// Create a new Board with Width and Height
			plansza = new byte[planszaSzer, planszaWys];

			// Set all cells to zero
			for(int poziomo=0; poziomo<planszaSzer; poziomo++)
				for(int pionowo=0; pionowo<planszaWys; pionowo++)
					plansza[poziomo,pionowo] = 0;

            // Wylosuj ustawienie blokad
            if (ustawienieBlokow == 1)
                ustawienieBlokow = 2 + (new Random()).Next( AtaxxSilnik.iloscUstawienBlokow - 2);

            // Ewentualnie ustaw blokady
            switch (ustawienieBlokow)
            {
                case 2:
                    // Two cells in from each corner along both edges, plus a plus-shaped cross at
                    // the centre. On 7x7 this is (0,2), (2,0), (6,4), (4,6), (4,0), (6,2), (0,4),
                    // (2,6) and the cross around (3,3).
                    plansza[0, 2] = plansza[2, 0] = plansza[planszaSzer - 1, planszaWys - 3] = plansza[planszaSzer - 3, planszaWys - 1]
                     = plansza[planszaSzer - 3, 0] = plansza[planszaSzer - 1, 2] = plansza[0, planszaWys - 3] = plansza[2, planszaWys - 1]
                     = plansza[planszaSzer / 2, planszaWys / 2] = plansza[planszaSzer / 2 - 1, planszaWys / 2] = plansza[planszaSzer / 2 + 1, planszaWys / 2]
                     = plansza[planszaSzer / 2, planszaWys / 2 - 1] = plansza[planszaSzer / 2, planszaWys / 2 + 1] = 3;
                    break;
                case 3:
                    // The full middle column and the full middle row, splitting the board into
                    // four quarters.
                    for (int i = 0; i < planszaWys; i++)
                        plansza[planszaSzer / 2, i] = 3;
                    for (int i = 0; i < planszaSzer; i++)
                        plansza[i, planszaWys / 2] = 3;
                    break;
                case 4:
                    // Two full rows, one just above and one just below the middle row.
                    for (int i = 0; i < planszaSzer; i++)
                        plansza[i, planszaWys / 2 - 1] = plansza[i, planszaWys / 2 + 1] = 3;
                    break;
                case 5:
                    // A single full middle column.
                    for (int i = 0; i < planszaWys; i++)
                        plansza[planszaSzer / 2, i] = 3;
                    break;
                case 6:
                    // The 3x3 ring around the centre cell. The centre itself stays empty.
                    plansza[planszaSzer / 2 - 1, planszaWys / 2 + 1] = plansza[planszaSzer / 2, planszaWys / 2 + 1] = plansza[planszaSzer / 2 + 1, planszaWys / 2 + 1]
                        = plansza[planszaSzer / 2 - 1, planszaWys / 2] = plansza[planszaSzer / 2 + 1, planszaWys / 2] = plansza[planszaSzer / 2 - 1, planszaWys / 2 - 1]
                        = plansza[planszaSzer / 2, planszaWys / 2 - 1] = plansza[planszaSzer / 2 + 1, planszaWys / 2 - 1] = 3;
                    break;
                case 7:
                    // Full rows and columns at index 1 and at size-2. On 7x7 these are rows and
                    // columns 1 and 5.
                    for (int i = 0; i < planszaWys; i++)
                        plansza[1, i] = plansza[planszaSzer - 2, i] = 3;
                    for (int i = 0; i < planszaSzer; i++)
                        plansza[i, 1] = plansza[i, planszaWys - 2] = 3;
                    break;
                case 8:
                    // An L-shaped group of three cells just inside each corner.
                    plansza[1, 1] = plansza[2, 1] = plansza[1, 2] = plansza[planszaSzer - 3, 1] = plansza[planszaSzer - 2, 1] = plansza[planszaSzer - 2, 2]
                        = plansza[1, planszaWys - 2] = plansza[2, planszaWys - 2] = plansza[1, planszaWys - 3] = plansza[planszaSzer - 3, planszaWys - 2]
                        = plansza[planszaSzer - 2, planszaWys - 3] = plansza[planszaSzer - 2, planszaWys - 2] = 3;
                    break;
                case 9:
                    plansza[1, 1] = plansza[planszaSzer - 2, 1] = plansza[1, planszaWys - 2] = plansza[planszaSzer - 2, planszaWys - 2] = 3;
                    break;
                case 10:
                    plansza[1, 1] = plansza[planszaSzer - 2, 1] = plansza[1, planszaWys - 2] = plansza[planszaSzer - 2, planszaWys - 2]
                        = plansza[1, planszaWys / 2] = plansza[planszaSzer - 2, planszaWys / 2] = plansza[planszaSzer / 2, 1] = plansza[planszaSzer / 2, planszaWys - 2] = 3;
                    break;
                case 11:
                    // The centre cell plus both diagonals out to distance 2. This needs at least a
                    // 5x5 board to stay in range.
                    plansza[planszaSzer / 2, planszaWys / 2] = plansza[planszaSzer / 2 - 1, planszaWys / 2 - 1]
                        = plansza[planszaSzer / 2 + 1, planszaWys / 2 + 1] = plansza[planszaSzer / 2 - 1, planszaWys / 2 + 1]
                        = plansza[planszaSzer / 2 + 1, planszaWys / 2 - 1] = plansza[planszaSzer / 2 - 2, planszaWys / 2 - 2]
                        = plansza[planszaSzer / 2 + 2, planszaWys / 2 + 2] = plansza[planszaSzer / 2 - 2, planszaWys / 2 + 2]
                        = plansza[planszaSzer / 2 + 2, planszaWys / 2 - 2] = 3;
                    break;
                case 12:
                    for (int i = 0; i < planszaSzer; i++)
                        for (int j = 0; j < planszaWys; j++)
                            if ((i + j) / 2 != 0.5 * (i + j)) plansza[i, j] = 3;
                    break;
            }

            // Set the starting positions
            plansza[0, 0] = plansza[planszaSzer-1, planszaWys-1] = 1;
			plansza[0, planszaWys-1] = plansza[planszaSzer-1, 0] = 2;
		}

		/// <summary>
		/// Zwraca zawartość wskazanego pola planszy. Rzuca wyjątek, jeżeli podano nieprawidłowe współrzędne.
		/// </summary>
		/// <returns>Zwraca 0 dla pustego pola, 1 lub 2 dla pionka gracza, 3 dla blokady.</returns>
		public byte StanPola(int poziomo, int pionowo)
		{
			// Return the state of the Cell
			if(!(poziomo >= 0 && poziomo < planszaSzer && pionowo >= 0 && pionowo < planszaWys))
				throw new Exception("Nieprawidłowe współrzędne pola");
			return plansza[poziomo,pionowo];
		}

        	/// <summary>
		/// Zwraca numer gracza, który wykonuje następny ruch.
		/// </summary>
		/// <returns>Zwraca 1 lub 2.</returns>
		public byte NumerGraczaWykonujacegoNastepnyRuch()
		{
			return nrGraczaWykonujacegoNastepnyRuch;
		}


		/// <summary>
		/// Podaje symbol pola w postaci Strina.
		/// </summary>
		/// <param name="poziomo">Numer pola na planszy w kierunku poziomym</param>
		/// <param name="pionowo">Numer pola na planszy w kierunku pionowym</param>
		/// <returns>Zwraca string w postaci "A1", "A2", "A3" lub w przypadku gdy wartość pola
		/// wykracza poza planszę (np. przypadek, gdy suwak wskazuje za daleko na prawo lub dół),
		/// zwraca string postaci "(X,Y)".</returns>
		public static string SymbolPola(int poziomo, int pionowo)
		{
			// The positions are too high to be represented by a letter and a digit
			if(poziomo > 25 || pionowo > 8)
				return "("+poziomo.ToString()+","+pionowo.ToString()+")";
			return "" + "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[poziomo] + "123456789"[pionowo];
		}


		/// <summary>
		/// Zwraca długość skoku wyrażoną jako maksymalną różnicę między indeksami pozycjami startowymi i końcowymi
		/// </summary>
		/// <param name="poziomo">Końcowa pozycja poziomo na planszy</param>
		/// <param name="pionowo">Końcowa pozycja pionowo na planszy</param>
		/// <param name="poziomoStart">Startowa pozycja poziomo na planszy</param>
		/// <param name="pionowoStart">Startowa pozycja pionowo na planszy</param>
		/// <returns>Zwraca int równy maksymalnej różnicy ("Normy Czebyszewa"), może to byc:
		/// 0 - wskazano toż samo pole
		/// 1 - wskazano sąsiednie pole (we wszystkich kierunkach, również po skosach)
		/// 2 - wskazano pole, w którym między nim a pozycją startową jest jedna kratka
		/// n>2 - wskazano pole poza dostępnym zasięgiem</returns>
		protected int DlugoscSkoku(int poziomo, int pionowo, int poziomoStart, int pionowoStart)
		{
            int diffX = Math.Abs(poziomo - poziomoStart);
            int diffY = Math.Abs(pionowo - pionowoStart);

			// Return the maximum of these two differences
            return Math.Max(diffX, diffY);
		}


		/// <summary>
		/// Ustawia pionek na podane współrzędne (końcowe) poziomo i pionowo oraz sprawdza, czy ruch był możliwy.
		/// Jeżeli oczekuje się tylko sprawdzenia, ustawia parametr w metodzie na true.
		/// </summary>
		/// <param name="poziomo">Końcowa pozycja poziomo na planszy</param>
		/// <param name="pionowo">Końcowa pozycja pionowo na planszy</param>
		/// <param name="poziomoStart">Startowa pozycja poziomo na planszy</param>
		/// <param name="pionowoStart">Startowa pozycja pionowo na planszy</param>
		/// <param name="testowanie">Ustaw parametr na true, jeżeli oczekuje się tylko sprawdzenia, czy ruch jest możliwy.
        /// Podanie parametru na false spowoduje wykonanie ruchu.</param>
		/// <returns>Zwraca int o wartości 1, gdy ruch był możliwy, 0, gdy ruch nie był możliwy oraz 2, gdy ruch był
		/// skokiem pionka.</returns>
		private int UstawPionek(int poziomo, int pionowo, int poziomoStart, int pionowoStart, bool testowanie)
		{
			// Runtime checking on arguments
			if(!(poziomo >= 0 && poziomo < planszaSzer && pionowo >= 0 && pionowo < planszaWys))
				throw new Exception("Nieprawidłowe współrzędne pola");
			
			// Fail on Out of Turn piece
			if(plansza[poziomoStart, pionowoStart] != nrGraczaWykonujacegoNastepnyRuch)
				return 0;

			// Makes sure we aren't trying to duplicate
			if(plansza[poziomo, pionowo] != 0)
				return 0;

			// Count the Distance
			int distance = DlugoscSkoku(poziomo, pionowo, poziomoStart, pionowoStart);
			
			// If the Distance is zero or greater than two we don't need to process any furhter
			if(distance == 0 || distance > 2)
				return 0;

			 // The return code, 0 for illegal, 1 for duplicate and 2 for a leap
			int returnCode = 0;

			// Its a Duplicate, Duplicate the Piece
			if(distance == 1)
			{
                // Chceck flagę "testowanie"
                if (!testowanie)
                    plansza[poziomo, pionowo] = nrGraczaWykonujacegoNastepnyRuch;
                
                // A clone keeps the original piece, so the player gains one piece.
                returnCode = 1;
			}

			// Its a Leap, move the Piece
			if(distance == 2)
			{
                // Chceck flagę "testowanie"
                if (!testowanie)
                {
                    // A leap vacates the start cell, so the piece count stays the same before
                    // captures.
                    plansza[poziomo, pionowo] = nrGraczaWykonujacegoNastepnyRuch;
                    plansza[poziomoStart, pionowoStart] = 0;
                }
                returnCode = 2;
			}

			// If its not Testing, Flip Enemy Pieces within vacinity of the destination
            if (!testowanie)
			{
				byte enemy;
				if(nrGraczaWykonujacegoNastepnyRuch == 1)
					enemy = 2;
				else
					enemy = 1;

				// Initialize the loop end points
                int minX = Math.Max(poziomo - 1, 0);
                int maxX = Math.Min(poziomo + 1, planszaSzer - 1);
                int minY = Math.Max(pionowo - 1, 0);
                int maxY = Math.Min(pionowo + 1, planszaWys - 1);

				// Change all enemies to be players
                for (int i = minX; i <= maxX; i++)
                for (int j = minY; j <= maxY; j++)
				{
					if(plansza[i, j] == enemy)
						plansza[i, j] = nrGraczaWykonujacegoNastepnyRuch;
				}
			}
			
			// If Valid Move alternate the player who goes next
			if(returnCode > 0 && !testowanie)
			{
				if(nrGraczaWykonujacegoNastepnyRuch == 1)
					nrGraczaWykonujacegoNastepnyRuch = 2;
				else
					nrGraczaWykonujacegoNastepnyRuch = 1;
			}

			// Return the result
			//	0 - invalid move
			//	1 - duplicate move
			//	2 - leap move
			return returnCode;
		}
			

		/// <summary>
		/// Wykonuje ruch pionkiem z podanego pola startowego na podane pole końcowe.
		/// </summary>
		/// <param name="poziomo">Końcowa pozycja poziomo na planszy</param>
		/// <param name="pionowo">Końcowa pozycja pionowo na planszy</param>
		/// <param name="poziomoStart">Startowa pozycja poziomo na planszy</param>
		/// <param name="pionowoStart">Startowa pozycja pionowo na planszy</param>
		/// <returns>Zwraca int o wartości 1, gdy ruch był możliwy, 0, gdy ruch nie był możliwy oraz 2, gdy ruch 
		/// był skokiem pionka.</returns>
		public int UstawPionek(int poziomo, int pionowo, int poziomoStart, int pionowoStart)
		{
			// This public overload always performs the move. Testing-only calls stay private to
			// the class hierarchy.
			return UstawPionek(poziomo, pionowo, poziomoStart, pionowoStart, false);
		}


		/// <summary>
		/// One candidate move. priorytet starts at 0 and is raised or lowered by the AI scoring.
		/// </summary>
		protected class MozliwyRuch
		{
			public int poziomo, pionowo;
			public int poziomoStart, pionowoStart;
			public int priorytet;

			public MozliwyRuch(int poziomo, int pionowo, int poziomoStart, int pionowoStart, int priorytet)
			{
				this.poziomo       = poziomo;
				this.pionowo       = pionowo;
				this.poziomoStart  = poziomoStart;
				this.pionowoStart  = pionowoStart;
				this.priorytet     = priorytet;
			}
		}


		/// <summary>
		/// Wypełnia listę możliwych ruchów. Podaje liczbę dostępnych ruchów.
		/// </summary>
		/// <param name="mozliweRuchy">Lista możliwych ruchów</param>
		/// <returns>Liczba dostępnych ruchów</returns>
		protected int TworzListeMozliwychRuchow(List<MozliwyRuch> mozliweRuchy)
		{
			// The count is kept even when the list is null, so callers that only need the number
			// avoid allocating moves.
			int liczbaMozliwychRuchow = 0;

			// Generate a list of all the possible moves
            for (int poziomoStart = 0; poziomoStart < planszaSzer; poziomoStart++)
            for (int pionowoStart = 0; pionowoStart < planszaWys; pionowoStart++)
			{
				if(plansza[poziomoStart, pionowoStart] == nrGraczaWykonujacegoNastepnyRuch)
				{
                    // Destinations within Chebyshev distance 2 of each own piece, clamped to the
                    // board. UstawPionek in test mode filters out occupied and zero-distance cells
                    // without changing the board.
                    int minX = Math.Max(poziomoStart - 2, 0);
                    int maxX = Math.Min(poziomoStart + 2, planszaSzer - 1);
                    int minY = Math.Max(pionowoStart - 2, 0);
                    int maxY = Math.Min(pionowoStart + 2, planszaWys - 1);
						
					// brutalny rozpychacz
                    for (int poziomo = minX; poziomo <= maxX; poziomo++)
					for (int pionowo = minY; pionowo <= maxY; pionowo++)
					{
						// Znalezono pole, do którego pionek może się tylko przesunąć.
                        if (UstawPionek(poziomo, pionowo, poziomoStart, pionowoStart, true) > 0)
						{
							// Jeżeli dane ruchy są potrzebne
							if(mozliweRuchy != null)
								mozliweRuchy.Add(new MozliwyRuch(poziomo, pionowo, poziomoStart, pionowoStart, 0));
							
							// Zwiększ licznik mozliwych ruchów
							liczbaMozliwychRuchow++;
						}
					}
				}
			}

			return liczbaMozliwychRuchow;
		}


		/// <summary>
		/// Sprawdza, czy gracz mający ruch może wykonać ruch.
		/// </summary>
		/// <returns>Zwraca true, gdy następny pionek (bieżący pionek) może wykonać ruch. 
		/// Zwraca false, gdy pionek nie może wykonać ruchu.</returns>
		public bool CzyMozliwyRuch()
		{
			// This reflects only the player whose turn it is now.
			return TworzListeMozliwychRuchow(null) > 0;
		}


		/// <summary>
		/// Jeżeli pionek nie może wykonać ruchu, można skorzystać z metody Pass(). Zmienia wartość zmiennej
		/// nrGracza tak, by drugi gracz mógł wykonać ruch.
		/// </summary>
		public void Pass()
		{
			// This switches the turn unconditionally, without checking whether the current player
			// really has no move.
			nrGraczaWykonujacegoNastepnyRuch = 
				(byte)((nrGraczaWykonujacegoNastepnyRuch == 1)?2:1);
		}


		/// <summary>
		/// Private function, that returns if there are no possible moves.
		/// </summary>
		/// <returns>Zwraca true, gdy żaden z pionków (czarnych lub białych) nie może wykonać ruchu (pat).
		/// W przeciwnym razie zwraca false.</returns>
		private bool czyPat()
		{
            // Sprawdza, czy bieżący gracz może wykonać ruch
            bool czyMozliwyRuchBiezacegoGracza = CzyMozliwyRuch();
            // The turn is switched temporarily to test the other player. The second Pass()
            // restores it, so the turn is unchanged when this returns.
            Pass();
            // Sprawdza drugiego gracza, po czym przywraca kolejkę
            bool czyMozliwyRuchDrugiegoGracza = CzyMozliwyRuch();
            Pass();
            // Pat, gdy żaden z graczy nie może wykonać ruchu
            return (!czyMozliwyRuchBiezacegoGracza && !czyMozliwyRuchDrugiegoGracza);
        }

		/// <summary>
		/// The counts are added onto the array, so it must hold four zeroed elements on entry.
		/// Indices 0..3 match the cell values.
		/// </summary>
		private bool czyWszystkiePolaZajete(int[] zliczenia)
		{
            // Zlicza zawartość wszystkich pól i sprawdza, czy nie ma pustych.
			for(int poziomo=0; poziomo<planszaSzer; poziomo++)
			for(int pionowo=0; pionowo<planszaWys; pionowo++)
			{
				zliczenia[plansza[poziomo,pionowo]]++;
            }
			// Every cell is counted, so the loop cannot stop early even once an empty cell is
			// found.
			return zliczenia[0] == 0;
		}


        /// <summary>
        /// Zwraca wartość wskazującą na to, kto wygrał, a kiedy gra się skończyła.
        /// </summary>
        /// <param name="zliczenia">Informacja o zawartości planszy: tablica 4-elementowa</param>
        /// <returns>Zwraca int o wartości 0, gdy gra trwa, 1, gdy wygrał gracz 1,
        /// 2, gdy wygrał gracz 2 oraz 3, gdy był remis.</returns>
		public int CzyKoniec(int[] zliczenia)
		{
			int wygrany;
			// A null argument gets an internal array. A caller-supplied array receives the cell
			// counts as a side effect.
			if(zliczenia == null)
				zliczenia = new int[4];
			wygrany = 0;

			// The full-board check runs first and always fills the counts before the stalemate
			// test, which the piece comparison below depends on.
			if(czyWszystkiePolaZajete(zliczenia) || czyPat())
			{
                // Informacja do stwierdzenia, którzy z graczy wygrał.
				if(zliczenia[1] == zliczenia[2])
					wygrany = 3;	// remis
				else if(zliczenia[1] > zliczenia[2])
					wygrany = 1;	// gracz 1 wygrał
				else
					wygrany = 2;	// gracz 2 wygrał
			}

			else	
			{
				// Sprawdza, czy któryś z graczy nie stracił wszystkich pionków.
				if(zliczenia[1] == 0)
					wygrany = 2;	// gracz 1 nie ma pionków 
				// When a side has no pieces, the game ends even if cells remain empty. If both
				// counts were zero, the later check wins with 1.
				if(zliczenia[2] == 0)
					wygrany = 1;	// gracz 2 nie ma pionków 

			}			
				
			return wygrany;
		}

		/// <summary>
		/// Przeciążony operator nawiasów kwadratowych. Umożliwia odczytanie, co znajduje się na danej pozycji na
		/// planszy.
		/// </summary>
		public byte this[int poziomo, int pionowo]
		{
			// This goes through StanPola, so out-of-range reads throw instead of hitting the raw
			// array.
			get
			{
				return StanPola(poziomo, pionowo);
			}
		}
	}		
}
