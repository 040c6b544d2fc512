/*
 * Builds share messages for coop codes, daily challenges and puzzles, and puts the text and a link
 * on the system clipboard. Each message fills in a localized format string. Each link carries one
 * "key=value" parameter passed through SimpleCrypto.Encrypt. Puzzle seeds are written as a
 * two-digit difficulty followed by the game seed, and TryReadGameSeed splits that form back into
 * its parts.
 */
using System;
using Assets.BrareNia.Resources;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class ShareService
    {
        const string CoopUrl = "https://share.example/coop?q={0}";
        const string DailyChallenge = "https://share.example/dailychallenge?q={0}";
        const string Puzzle = "https://share.example/puzzle?q={0}";

        const string CoopParamsFormat = "c={0}";
        const string DailyParamsFormat = "d={0}";
        const string PuzzleParamsFormat = "p={0}";
        
        public static void ShareCoopMatch(string code)
        {
            Share(string.Format(ResourceManager.GetString("ShareCodeFormat"), 
                code), 
                string.Format(CoopUrl, GetEncriptedParam(CoopParamsFormat, code)));
        }

        public static void ShareDaily(SudokuGame game, Texture2D screenshot = null)
        {
            Share(string.Format(ResourceManager.GetString("ShareDailyFormat"), 
                BoardHelper.TimeToPrettyString(game.Time)),
                string.Format(DailyChallenge, GetEncriptedParam(DailyParamsFormat, GetFullSeed(game))),
                screenshot);
        }

        public static void ShareSeedFormat(SudokuGame game, Texture2D screenshot = null)
        {
            Share(string.Format(ResourceManager.GetString("ShareSeedFormat"),
               StringResources.GetLocalisedString(game.Puzzle.Difficulty),
               BoardHelper.TimeToPrettyString(game.Time)),
               string.Format(Puzzle, GetEncriptedParam(PuzzleParamsFormat, GetFullSeed(game))),
               screenshot);
        }

        private static string GetEncriptedParam(string format, object data)
        {
            return SimpleCrypto.Encrypt(string.Format(format, data));
        }

        public static string GetFullSeed(SudokuGame game)
        {
            // Example: difficulty value 3 and seed "12345" give "0312345". Values of 100 or more
            // would take three digits.
            var full = ((int)game.Puzzle.Difficulty).ToString("D2");
            full += game.Seed;
            return full;
        }

        public static void Share(string text, string url, Texture2D screenshot = null)
        {
			// The text and the link are joined by a newline into one clipboard string.
			GUIUtility.systemCopyBuffer = text + "\n" + url;
        }

        public static bool TryReadGameSeed(string code, out string seed, out Grading dif)
        {
            // These defaults stay in place if parsing fails, so callers must check the return
            // value.
            seed = string.Empty;
            dif = Grading.Diabolic;
            try
            {
                // Null input or input shorter than two characters throws here, and non-numeric
                // digits throw in int.Parse; both cases land in the catch and return false. Any
                // number parses, so a value that is not a Grading member is still cast and
                // accepted.
                var d = code.Substring(0, 2);

                dif = (Grading)int.Parse(d);

                seed = code.Substring(2);
                return true;
            }
            catch (Exception)
            {
            }
			
            return false;
        }
    }
}
