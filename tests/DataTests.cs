/*
 * Checks, on small literal inputs and with no scene, how CSVReader splits text on its separators
 * and handles a quoted header, and how Propaganda adds, subtracts, multiplies, averages and
 * indexes its five scores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CSVReaderTests {

    [Fact]
    public void SkipsOnlyAQuotedIdHeaderAndRemovesQuotes() {
        // A first row that starts with a quoted "id" is dropped and the quotes are taken off the
        // other fields. The trailing newline leaves a last row that holds one empty field.
        List<List<string>> rows = new CSVReader().parseCSV(new TextAsset("\"id\"|\"text\"\n1|\"Vote\"|0.5\n"));
        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "1", "Vote", "0.5" }, rows[0]);
        Assert.Equal(new[] { "" }, rows[1]);

        // An unquoted "id" header is kept as an ordinary row.
        Assert.Equal(new[] { "id", "text" }, new CSVReader().parseCSV(new TextAsset("id|text"))[0]);
    }

    [Fact]
    public void SplitsOnTheSeparatorsGiven() {
        // With only ',' given, the '|' stays inside a field.
        Assert.Equal(new[] { "a", "b|c" }, new CSVReader(',').parseCSV(new TextAsset("a,b|c"))[0]);
        // The second separator splits rows, so "a,b;c,d" gives the rows [a, b] and [c, d].
        List<List<string>> rows = new CSVReader(',', ';').parseCSV(new TextAsset("a,b;c,d"));
        Assert.Equal(new[] { "c", "d" }, rows[1]);
    }
}

public class PropagandaTests {

    [Fact]
    public void OperatorsWorkPerComponent() {
        Propaganda a = new Propaganda(1, 2, 3, 4, 5), b = new Propaganda(2, 2, 2, 2, -1);
        Assert.Equal("{empathy3, reason4, greed5, fun6, fear4}", (a + b).ToString());
        Assert.Equal("{empathy-1, reason0, greed1, fun2, fear6}", (a - b).ToString());
        // The product is taken score by score, so fear is 5 * -1 = -5.
        Assert.Equal("{empathy2, reason4, greed6, fun8, fear-5}", (a * b).ToString());
        Assert.Equal(15, a.getSum());
    }

    [Fact]
    public void MotivationIsTheMeanAndIndexesFollowAttributes() {
        // The mean of (1, 0, 0, 0, 0.5) is 1.5 / 5 = 0.3.
        Assert.Equal(0.3f, new Propaganda(1, 0, 0, 0, 0.5f).getMotivation(), 5);
        Propaganda p = new Propaganda(1, 2, 3, 4, 5);
        Assert.Equal(1, p.getByIndex((int) Attributes.empathy));
        Assert.Equal(5, p.getByIndex((int) Attributes.fear));
        // Index 5 lies past fear, the last of the five scores.
        Assert.Throws<IndexOutOfRangeException>(() => p.getByIndex(5));
    }
}
