/*
 * Turns the projection notes on JCCH cost rows into separate note events for the configured
 * companies. The text is split at each stamp made of a date, a time with AM or PM, the word by and
 * a user name. When the text begins with a stamp, each stamp and the text after it become one
 * event. Otherwise the whole text becomes a single event keyed full.
 */
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;

namespace Velrilin.Attachments.Vista.jc.v2.projection_notes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            //This keeps IN clause parameters secure 
            var companyNumbers = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();
            using (var conn = GetOpenConnection())
            {
                //Note that query must include the primary key of the table along with the ID that is used for cache lookup
                var noteEvents = new List<JObject>();
                // Only non-blank notes are read; LTRIM and RTRIM strip spaces, so a note made only
                // of spaces is skipped.
                var result = conn.QueryForJObjectWithCustomFields(@"
                        SELECT JCCo, Job, Phase, CostType, ProjNotes, KeyID 
                        FROM JCCH WITH (NOLOCK) 
                        WHERE JCCo in (@JCCo_List)
                        AND ProjNotes IS NOT NULL AND LTRIM(RTRIM(ProjNotes)) <> ''
                        ORDER BY JCCo", new Dictionary<string, object> { { "@JCCo_List", companyNumbers } });
                    foreach(var jtoken in result){

                        // Because the pattern is a single capturing group, Regex.Split keeps each
                        // stamp as its own element. For text S1 body1 S2 body2, where S1 and S2
                        // are stamps, the result is an empty string, S1, body1, S2, body2, with
                        // surrounding spaces kept until they are trimmed later.
                        var splitNotes = Regex.Split(jtoken["ProjNotes"].ToString(), @"(\d{1,2}/\d{1,2}/\d{4} \d{1,2}:\d{2}:\d{2} (?:AM|PM) by [\w\\.]*)");
                        // Text that starts with a stamp yields a leading empty element; dropping
                        // it makes the array alternate stamp, body.
                        if(splitNotes.ElementAt(0) == string.Empty) splitNotes = splitNotes.Skip(1).ToArray();

                        // The first element holds a stamp only when the text starts with one. Text
                        // before the first stamp, or text with no stamp at all, fails here and
                        // goes to the full branch.
                        var match = Regex.Match(splitNotes.FirstOrDefault(), @"(\d{1,2}/\d{1,2}/\d{4} \d{1,2}:\d{2}:\d{2} (?:AM|PM) by [\w\\.]*)");
                        jtoken.Add("__NoteKey", "");
                        jtoken.Add("__Note", "");
                        if(match.Success)
                        {
                            List<Note> notes = new List<Note>();
                            var first = true;
                            // Elements alternate: a stamp opens a new Note and the next element
                            // becomes its text. The example above gives two notes, S1 with body1
                            // and S2 with body2.
                            foreach (var splitPart in splitNotes)
                            {
                                if (first)
                                {
                                    notes.Add(new Note { noteKey = splitPart.Trim() });
                                    first = false;
                                }
                                else
                                {
                                    notes.ElementAt(notes.Count - 1).note = splitPart.Trim();
                                    first = true;
                                }
                            }
                            foreach(var note in notes)
                            {
                                // Each note becomes a new object carrying the row's key columns
                                // and KeyID, so one KeyID can appear in several events, told apart
                                // by __NoteKey.
                                noteEvents.Add(JObject.FromObject(new
                                {
                                    JCCo = jtoken["JCCo"],
                                    Job = jtoken["Job"],
                                    Phase = jtoken["Phase"],
                                    CostType = jtoken["CostType"],
                                    __NoteKey = note.noteKey,
                                    __Note = note.note,
                                    KeyID = jtoken["KeyID"],
                                    
                                })
                            );
                            }
                        }
                        else
                        {
                            // Here the row itself becomes the event, with ProjNotes moved into
                            // __Note.
                            jtoken["__NoteKey"] = "full";
                            jtoken["__Note"] = jtoken["ProjNotes"];
                            jtoken.Remove("ProjNotes");
                            if (jtoken["__Note"].ToString() != string.Empty)
                            {
                                noteEvents.Add(jtoken);
                            }
                        }
                    }
                    // Events are gathered in memory before any is yielded, while the connection
                    // stays open until enumeration ends.
                    foreach(var evt in noteEvents){
                        yield return evt;
                    }

            }
        }

        public class Note
        {
            public string noteKey { get; set; }
            public string note { get; set; }
        }
    }
}
