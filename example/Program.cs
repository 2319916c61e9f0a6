using System;
using Pribevio.BarcodeGenerator;

/// <summary>
/// Starts the module, lays out a sheet of barcode labels, then unloads the module as the host does.
/// </summary>
internal static class Program
{
	private static unsafe int Main(string[] args)
	{
		if (args.Length != 2)
		{
			Console.WriteLine("usage: Example.exe ITEMS PER_ROW");
			return 1;
		}

		Module1._register_execute_startup_hook();

		// Items, per row, cell width, cell height, gap, two factors, four margins.
		int[] input = { int.Parse(args[0]), int.Parse(args[1]), 40, 50, 5, 1, 1, 10, 10, 10, 10 };
		LayoutInfo layout = default(LayoutInfo);
		int* words = (int*)&layout;
		for (int i = 0; i < input.Length; i++)
		{
			words[i] = input[i];
		}
		Module1.calculate_layout(&layout);
		Console.WriteLine("{0}: cell 40x50, gap 5, factors 1 and 1, margins 10", EBarcodeSymbology.Code128);
		Console.WriteLine("rows {0}, columns {1}, width {2}, height {3}", words[14], words[15], words[12], words[13]);

		Console.WriteLine("before unload: RegistrationCount {0}, LiveRegistrations {1}",
			Module1.RegistrationCount, Module1.LiveRegistrations);
		Module1.on_domain_unload(null, EventArgs.Empty);
		Console.WriteLine("after unload: RegistrationCount {0}, LiveRegistrations {1}",
			Module1.RegistrationCount, Module1.LiveRegistrations);
		return 0;
	}
}
