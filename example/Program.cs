/*
 * Registers a JSON corpus provider from the first argument before creating the app, whose
 * constructor needs it, then passes each console line to the phone.
 */
using System;
using PERLS;
using PERLS.Data.Definition.Services;
using Server;
using Xamarin.Forms;

var phone = Phone.Phone.Start();
DependencyService.RegisterSingleton<ICorpusProvider>(new JsonCorpusProvider(args[0]));
Application.Current = new App();
phone.Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    phone.Run(line);
}
