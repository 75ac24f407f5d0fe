// Stand-in for the learning server, which can't be had here: answers from a JSON data file read on
// every call (a missing or broken file fails the call, as an unreachable server would) and written
// back on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PERLS.Data.Definition;
using PERLS.Data.Definition.Services;

namespace Server
{
    public class JsonCorpusProvider : ICorpusProvider
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented,
        };

        readonly string path;

        public JsonCorpusProvider(string path) => this.path = path;

        public Uri Address => new Uri(Read().Address);

        public bool IsEnabled(string flag) => Read().Flags.TryGetValue(flag, out var on) && on;

        public IList<Item> GetItems(string list)
        {
            var items = Read().Items;
            switch (list)
            {
                case "bookmarks":
                    return items.Where(item => item.Bookmarked).ToList();
                case "history":
                    return items.Where(item => item.Viewed != null).OrderByDescending(item => item.Viewed).ToList();
                default:
                    return items.Where(item => item.Lists.Contains(list)).ToList();
            }
        }

        public IList<Item> Search(string query) =>
            Read().Items.Where(item => $"{item.Name} {item.Description} {string.Join(" ", item.Tags)}".IndexOf(query, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();

        public IList<Badge> GetBadges() => Read().Badges;

        public IList<Certificate> GetCertificates() => Read().Certificates;

        public string DownloadCertificate(Certificate certificate)
        {
            var earned = Read().Certificates.First(candidate => candidate.Id == certificate.Id);
            var file = Path.Combine(Path.GetTempPath(), $"certificate-{earned.Id}.txt");
            File.WriteAllText(file, $"Certificate of completion\n{earned.Item}\n{earned.Earned:d}\n");
            return file;
        }

        public IList<Goal> GetGoals() => Read().Goals;

        public IList<Stat> GetStats() => Read().Stats;

        public IList<Group> GetGroups() => Read().Groups;

        public IList<Note> GetNotes()
        {
            var data = Read();
            data.Notes.ForEach(note => note.Item = data.Items.First(item => item.Id == note.ItemId));
            return data.Notes;
        }

        public IList<Block> GetBlocks()
        {
            var data = Read();
            data.Blocks.ForEach(block => block.Items = block.ItemIds.Select(id => data.Items.First(item => item.Id == id)).ToList());
            return data.Blocks;
        }

        public void SetBookmark(Item item, bool bookmarked) => Change(data => data.Items.First(candidate => candidate.Id == item.Id).Bookmarked = bookmarked);

        public void SetGoalTarget(Goal goal, int target) => Change(data => data.Goals.First(candidate => candidate.Id == goal.Id).Target = target);

        public void SetReminder(TimeSpan time) => Change(data => data.Reminder = time);

        public void Suggest(string suggestion) => Change(data => data.Suggestions.Add(suggestion));

        public void MarkViewed(Item item) => Change(data => data.Items.First(candidate => candidate.Id == item.Id).Viewed = DateTime.Now);

        CorpusData Read() => JsonConvert.DeserializeObject<CorpusData>(File.ReadAllText(path), Settings) ?? throw new InvalidDataException(path);

        void Change(Action<CorpusData> change)
        {
            var data = Read();
            change(data);
            File.WriteAllText(path, JsonConvert.SerializeObject(data, Settings));
        }

        class CorpusData
        {
            public string Address { get; set; }

            public Dictionary<string, bool> Flags { get; set; } = new Dictionary<string, bool>();

            public List<Item> Items { get; set; } = new List<Item>();

            public List<Badge> Badges { get; set; } = new List<Badge>();

            public List<Certificate> Certificates { get; set; } = new List<Certificate>();

            public List<Goal> Goals { get; set; } = new List<Goal>();

            public List<Stat> Stats { get; set; } = new List<Stat>();

            public List<Group> Groups { get; set; } = new List<Group>();

            public List<Note> Notes { get; set; } = new List<Note>();

            public List<Block> Blocks { get; set; } = new List<Block>();

            public TimeSpan? Reminder { get; set; }

            public List<string> Suggestions { get; set; } = new List<string>();
        }
    }
}
