/*
 * Stamps each page of the first PDF argument with a sample entry seal, writes the second, printing
 * its path.
 */
using System;

if (args.Length < 2)
{
    Console.WriteLine("uso: dotnet run --project example -- ENTRADA.pdf SALIDA.pdf");
    return 1;
}

Sellador.Sellador.SellaRegistro(false, args[0], args[1], "ENTRADA", "BELTERIA", DateTime.Today,
    "2026/000123", null, "", 10, 10, Sellador.Sellador.Esquinas.SUPERIOR_DERECHA);
Console.WriteLine(args[1]);
return 0;
