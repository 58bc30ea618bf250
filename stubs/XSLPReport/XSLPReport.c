/*
 * Stand-in for the native text-report library XSLPReport.dll that the viewer's
 * File > Generate Text Report calls. It reads <name>.xlr in the text format of the
 * XLRDataLib stand-in (stubs/XLRDataLib/XLRFileReader.cs) and writes <name>.txt with
 * the run's model, case, status and iteration records.
 */
#include <stdio.h>
#include <string.h>

#ifdef _WIN32
#define XSLPREPORT_API __declspec(dllexport)
#define XSLPREPORT_CALL __cdecl
#else
#define XSLPREPORT_API
#define XSLPREPORT_CALL
#endif

#define MAX_LINE 4096

/* Copies field number index (0 = the record name) of a '|'-separated line into out. */
static void field(const char *line, int index, char *out, size_t size)
{
    const char *start = line;
    size_t length;

    while (index-- > 0) {
        start = strchr(start, '|');
        if (start == NULL) {
            out[0] = '\0';
            return;
        }
        start++;
    }
    length = strcspn(start, "|");
    if (length >= size)
        length = size - 1;
    memcpy(out, start, length);
    out[length] = '\0';
}

static int is_record(const char *line, const char *name)
{
    size_t length = strlen(name);
    return strncmp(line, name, length) == 0 && line[length] == '|';
}

static int write_header(FILE *out, const char *model, const char *caseNumber, const char *caseName,
                        const char *runDate, const char *status)
{
    fprintf(out, "Model: %s\nCase: %s %s\nRun date: %s\nSolution status: %s\n\n",
            model, caseNumber, caseName, runDate, status);
    fprintf(out, "Iteration\tVarConv\tResConv\tObjConv\tObjective\tNonlinear ratio\t"
                 "Most infeasible\tTotal infeasibility\tMessages\n");
    return 1;
}

/* Returns 0 when the report was written, 1 when the .xlr can't be read, 2 when the .txt can't be written. */
XSLPREPORT_API int XSLPREPORT_CALL CreateAOExecutionReport(const char *name)
{
    char path[MAX_LINE], line[MAX_LINE], value[MAX_LINE];
    char model[MAX_LINE] = "", caseNumber[MAX_LINE] = "", caseName[MAX_LINE] = "";
    char runDate[MAX_LINE] = "", status[MAX_LINE] = "";
    FILE *in, *out;
    int i, headerWritten = 0;

    snprintf(path, sizeof path, "%s.xlr", name);
    in = fopen(path, "r");
    if (in == NULL)
        return 1;
    snprintf(path, sizeof path, "%s.txt", name);
    out = fopen(path, "w");
    if (out == NULL) {
        fclose(in);
        return 2;
    }

    /* The header records come first in the file; iteration lines are written as they are read. */
    while (fgets(line, sizeof line, in) != NULL) {
        line[strcspn(line, "\r\n")] = '\0';
        if (is_record(line, "MODEL"))
            field(line, 1, model, sizeof model);
        else if (is_record(line, "CASE"))
            field(line, 1, caseNumber, sizeof caseNumber);
        else if (is_record(line, "CASENAME"))
            field(line, 1, caseName, sizeof caseName);
        else if (is_record(line, "RUNDATE"))
            field(line, 1, runDate, sizeof runDate);
        else if (is_record(line, "STATUS"))
            field(line, 1, status, sizeof status);
        else if (is_record(line, "ITERATION")) {
            if (!headerWritten)
                headerWritten = write_header(out, model, caseNumber, caseName, runDate, status);
            for (i = 1; i <= 9; i++) {
                field(line, i, value, sizeof value);
                fprintf(out, i < 9 ? "%s\t" : "%s\n", value);
            }
        }
    }
    if (!headerWritten)
        write_header(out, model, caseNumber, caseName, runDate, status);

    fclose(in);
    fclose(out);
    return 0;
}
