// Stand-in for the companion program that the wizard's Finish button starts, another product that
// can't be had here. It only says that it started.
using System;

namespace CompanionProgram
{
    static class Program
    {
        static void Main()
        {
            Console.WriteLine("Companion program started.");
        }
    }
}
